/*
 * Form that shows a local HTML page in a docked web browser once the form loads.
 */
using System;
using System.Windows.Forms;

namespace caltaVan.ResearchTools
{
    public partial class UpcomingEarnings : Form
    {
        public UpcomingEarnings()
        {
            InitializeComponent();
        }

        private void UpcomingEarnings_Load(object sender, EventArgs e)
        {
            // The path is built from the application's base directory, not the current working
            // directory.
            webBrowser1.Navigate(AppDomain.CurrentDomain.BaseDirectory + @"UI\ResearchTools\" + @"UpcomingEarnings.html");
        }
    }
}
