namespace caltaVan
{
    /// <summary>Colours of the WinForms settings handed to WPF resources.</summary>
    public static class WpfColorExtensions
    {
        public static System.Windows.Media.Color ToWpfColor(this System.Drawing.Color color) =>
            System.Windows.Media.Color.FromArgb(color.A, color.R, color.G, color.B);
    }
}
