using System;
using System.Windows;
using caltaVan.UI.NewsFeed.ViewModels;

namespace caltaVan.UI.NewsFeed
{
    /// <summary>
    /// Interaction logic for NewsFeedWindow.xaml
    /// </summary>
    public partial class NewsFeedWindow : Window
    {
        public NewsFeedWindow()
        {
            InitializeComponent();
            try
            {
                // The view model is resolved from the service container, so a missing registration
                // fails here; the exception is logged and rethrown so the window is never left
                // without a data context.
                DataContext = this.Service<NewsFeedViewModel>();
            }catch(Exception e)
            {
                Console.WriteLine(e);
                throw;
            }
        }

        // If the window is hidden for later use, these should be exposed and called by sender
        protected override void OnClosed(EventArgs e)
        {
            (DataContext as IDisposable)?.Dispose();
            // Disposing the data context first lets the view model release its resources before
            // the window finishes closing.
            base.OnClosed(e);
        }
    }
}
