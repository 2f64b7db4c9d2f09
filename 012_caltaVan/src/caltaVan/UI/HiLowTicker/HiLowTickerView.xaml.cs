/*
 * Turns off trimmed-text tooltips in every column of the ticker grid, first when the control loads
 * and again whenever its columns change.
 */
using System.Windows;
using System.Windows.Controls;

namespace caltaVan.UI.HiLowTicker
{
    public partial class HiLowTickerView : UserControl
    {
        public HiLowTickerView()
        {
            InitializeComponent();
            Loaded += OnLoaded;

            // Columns added or replaced after the first load are handled here.
            HiLowTickerGrid.Columns.CollectionChanged += (_, _) =>
                DisableTrimmedTextTooltips();
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // Unsubscribing makes later Loaded events skip this pass.
            Loaded -= OnLoaded;
            DisableTrimmedTextTooltips();
        }

        private void DisableTrimmedTextTooltips()
        {
            foreach (var column in HiLowTickerGrid.Columns)
            {
                var editSettings = column.EditSettings as DevExpress.Xpf.Editors.Settings.TextEditSettings;
                if (editSettings == null)
                {
                    // Columns with no edit settings, or with settings of a non-text type, get new
                    // text settings.
                    editSettings = new DevExpress.Xpf.Editors.Settings.TextEditSettings();
                    column.EditSettings = editSettings;
                }

                editSettings.ShowTooltipForTrimmedText = false;
            }
        }
    }
}
