using System.ComponentModel;
using System.Windows;
using System.Windows.Input;

namespace caltaVan.UI.Connection;

/// <summary>
/// The login window over <see cref="ConnectionWindowViewModel"/>. Closing it only hides it, as the
/// connection lives on while the window is away.
/// </summary>
public partial class ConnectionWindow : Window
{
    private readonly ConnectionWindowViewModel _viewModel;

    public ConnectionWindow(ConnectionWindowViewModel viewModel)
    {
        InitializeComponent();
        _viewModel = viewModel;
        DataContext = viewModel;
        // A password box does not bind, so the saved password is copied in once and every edit
        // copied back.
        PasswordText.Password = viewModel.Password;
    }

    private void PasswordText_OnPasswordChanged(object sender, RoutedEventArgs e)
    {
        _viewModel.Password = PasswordText.Password;
    }

    private void PasswordText_OnKeyDown(object sender, KeyEventArgs e)
    {
        if (e.Key == Key.Enter && _viewModel.ConnectCommand.CanExecute(null))
        {
            _viewModel.ConnectCommand.Execute(null);
            e.Handled = true;
        }
    }

    protected override void OnClosing(CancelEventArgs e)
    {
        e.Cancel = true;
        Hide();
        base.OnClosing(e);
    }
}
