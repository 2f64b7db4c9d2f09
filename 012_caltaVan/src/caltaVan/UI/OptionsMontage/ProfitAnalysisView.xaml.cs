/*
 * Connects whatever ProfitAnalysisViewModel is set as DataContext to the chart and to the strategy
 * explanation rich text box. The chart is handed to the view model on Loaded, or straight away on
 * a DataContext change if the view is already loaded, and taken back when the model is replaced. A
 * new explanation document is pushed into the rich text box with its scroll position kept. Copy
 * notifications show a centered popup that closes after two seconds. SVG toggle buttons swap their
 * icon by checked state, using the file name held in their Tag.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Threading;
using caltaVan.Core;
using caltaVan.Core.Utils;
using caltaVan.UI.OptionMontage;

namespace caltaVan.UI.OptionsMontage
{
    public partial class ProfitAnalysisView : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Exposes the chart and the three icon providers; the providers are static, so every view
        /// instance shares one of each.
        /// </summary>
        public ProfitChartView ChartView => ProfitChart;
        public static RibbonIconsProvider RibbonIconsStatic => RibbonIcons;
        public static PadlockIconsProvider PadlockIconsStatic => PadlockIcons;
        public static GreekIconsProvider GreekIconsStatic => GreekIcons;

        private readonly OptionSvgProvider _svgProvider = new();
        private static readonly RibbonIconsProvider RibbonIcons = new RibbonIconsProvider();
        private static readonly PadlockIconsProvider PadlockIcons = new PadlockIconsProvider();
        private static readonly GreekIconsProvider GreekIcons = new GreekIconsProvider();

        /// <summary>
        /// The popup and its timer are created on the first copy notification and reused
        /// afterwards.
        /// </summary>
        private System.Windows.Controls.Primitives.Popup _copyConfirmationPopup;
        private DispatcherTimer _copyConfirmationCloseTimer;

        public ProfitAnalysisView()
        {
            InitializeComponent();
            DataContextChanged += OnDataContextChanged;
            Loaded += OnLoaded;
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // Covers a DataContext set before loading, where OnDataContextChanged skipped the
            // chart because IsLoaded was false.
            if (DataContext is ProfitAnalysisViewModel vm)
            {
                vm.SetChartView(ChartView);
                ApplyStrategyExplanationDocument(vm);
            }
        }

        /// <summary>
        /// Both overloads replace the button content with a 20x20 uniformly stretched image; a null
        /// icon or button leaves the content unchanged.
        /// </summary>
        private static void SetButtonIcon(System.Windows.Controls.Primitives.ToggleButton button, ImageSource icon)
        {
            if (icon != null && button != null)
            {
                var image = new System.Windows.Controls.Image
                {
                    Source = icon,
                    Width = 20,
                    Height = 20,
                    Stretch = Stretch.Uniform
                };
                button.Content = image;
            }
        }

        private static void SetButtonIcon(System.Windows.Controls.Button button, ImageSource icon)
        {
            if (icon != null && button != null)
            {
                var image = new System.Windows.Controls.Image
                {
                    Source = icon,
                    Width = 20,
                    Height = 20,
                    Stretch = Stretch.Uniform
                };
                button.Content = image;
            }
        }

        private void OnDataContextChanged(object sender, System.Windows.DependencyPropertyChangedEventArgs e)
        {
            // The old model loses its handlers and its chart reference, so it no longer drives
            // this view.
            if (e.OldValue is ProfitAnalysisViewModel oldVm)
            {
                oldVm.PropertyChanged -= OnViewModelPropertyChanged;
                oldVm.CopyExplanationCopied -= OnCopyExplanationCopied;
                oldVm.SetChartView(null);
            }

            if (e.NewValue is ProfitAnalysisViewModel newVm)
            {
                newVm.PropertyChanged += OnViewModelPropertyChanged;
                newVm.CopyExplanationCopied += OnCopyExplanationCopied;
                // When the view is not yet loaded, OnLoaded performs this step instead.
                if (IsLoaded)
                {
                    newVm.SetChartView(ChartView);
                    ApplyStrategyExplanationDocument(newVm);
                }
            }
        }

        private void OnCopyExplanationCopied(object sender, EventArgs e)
        {
            // Stopping first restarts the two-second interval, so copying again at 1.5 s keeps the
            // popup open until 3.5 s.
            _copyConfirmationCloseTimer?.Stop();
            _copyConfirmationPopup ??= CreateCopyConfirmationPopup();
            _copyConfirmationPopup.PlacementTarget = this;
            _copyConfirmationPopup.IsOpen = true;

            _copyConfirmationCloseTimer ??= new DispatcherTimer(
                DispatcherPriority.Normal,
                DispatcherWrapper.Instance.Dispatcher)
            {
                Interval = TimeSpan.FromSeconds(2)
            };

            // Removing before adding keeps exactly one Tick subscription however many copies are
            // reported.
            _copyConfirmationCloseTimer.Tick -= CopyConfirmationCloseTimer_Tick;
            _copyConfirmationCloseTimer.Tick += CopyConfirmationCloseTimer_Tick;
            _copyConfirmationCloseTimer.Start();
        }

        private void CopyConfirmationCloseTimer_Tick(object sender, EventArgs e)
        {
            // Stopping the timer makes each start close the popup once.
            _copyConfirmationCloseTimer?.Stop();
            if (_copyConfirmationPopup != null)
            {
                _copyConfirmationPopup.IsOpen = false;
            }
        }

        private static System.Windows.Controls.Primitives.Popup CreateCopyConfirmationPopup()
        {
            var border = new System.Windows.Controls.Border
            {
                Background = new SolidColorBrush(Color.FromRgb(45, 45, 48)),
                CornerRadius = new CornerRadius(6),
                Padding = new Thickness(16, 10, 16, 10),
                Child = new System.Windows.Controls.TextBlock
                {
                    Text = "Explanation copied. Paste it anywhere.",
                    Foreground = Brushes.White,
                    FontSize = 13
                }
            };

            // StaysOpen keeps the popup open on clicks elsewhere, so only the timer tick closes
            // it.
            return new System.Windows.Controls.Primitives.Popup
            {
                Child = border,
                Placement = System.Windows.Controls.Primitives.PlacementMode.Center,
                AllowsTransparency = true,
                StaysOpen = true
            };
        }

        private void OnViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (sender is not ProfitAnalysisViewModel viewModel)
                return;

            // Property changes other than the document are ignored here.
            if (string.Equals(e.PropertyName, nameof(ProfitAnalysisViewModel.StrategyExplanationDocument), StringComparison.Ordinal))
            {
                ApplyStrategyExplanationDocument(viewModel);
            }
        }

        private void ApplyStrategyExplanationDocument(ProfitAnalysisViewModel viewModel)
        {
            if (StrategyExplanationRichText == null)
                return;

            // Offsets are read before the swap so the previous position can be restored
            // afterwards.
            var scrollViewer = FindScrollViewer(StrategyExplanationRichText);
            var verticalOffset = 0.0;
            var horizontalOffset = 0.0;
            if (scrollViewer != null)
            {
                verticalOffset = scrollViewer.VerticalOffset;
                horizontalOffset = scrollViewer.HorizontalOffset;
            }

            StrategyExplanationRichText.Document = viewModel.StrategyExplanationDocument;

            if (scrollViewer != null)
            {
                // The handler removes itself on its first run, so the position is restored once,
                // after the new document's layout. Offsets are clamped to the new range: an offset
                // of 400 with a ScrollableHeight of 250 scrolls to 250.
                EventHandler restoreScrollOnLayout = null;
                restoreScrollOnLayout = (_, _) =>
                {
                    if (StrategyExplanationRichText == null)
                    {
                        return;
                    }

                    StrategyExplanationRichText.LayoutUpdated -= restoreScrollOnLayout;
                    scrollViewer.ScrollToVerticalOffset(Math.Min(verticalOffset, scrollViewer.ScrollableHeight));
                    scrollViewer.ScrollToHorizontalOffset(Math.Min(horizontalOffset, scrollViewer.ScrollableWidth));
                };

                StrategyExplanationRichText.LayoutUpdated += restoreScrollOnLayout;
            }
        }

        private static System.Windows.Controls.ScrollViewer FindScrollViewer(DependencyObject element)
        {
            if (element == null)
                return null;

            // Depth-first search that returns the first ScrollViewer in child order, or null if
            // the visual tree holds none.
            for (var i = 0; i < System.Windows.Media.VisualTreeHelper.GetChildrenCount(element); i++)
            {
                var child = System.Windows.Media.VisualTreeHelper.GetChild(element, i);
                if (child is System.Windows.Controls.ScrollViewer scrollViewer)
                    return scrollViewer;

                var nested = FindScrollViewer(child);
                if (nested != null)
                    return nested;
            }

            return null;
        }

        private void ToggleButtonWithSvg_OnLoaded(object sender, RoutedEventArgs e)
        {
            UpdateImage(sender as System.Windows.Controls.Primitives.ToggleButton);
        }

        private void ToggleButtonWithSvg_OnChecked(object sender, RoutedEventArgs e)
        {
            UpdateImage(sender as System.Windows.Controls.Primitives.ToggleButton);
        }

        private void ToggleButtonWithSvg_OnUnchecked(object sender, RoutedEventArgs e)
        {
            UpdateImage(sender as System.Windows.Controls.Primitives.ToggleButton);
        }

        private async void UpdateImage(System.Windows.Controls.Primitives.ToggleButton toggleButton)
        {
            if (toggleButton == null) return;

            var svgFileName = toggleButton.Tag as string;
            // Buttons without a string Tag keep their current content.
            if (string.IsNullOrEmpty(svgFileName)) return;

            // A null (indeterminate) IsChecked counts as unchecked and selects the unchecked icon.
            var image = await _svgProvider.GetImageAsync(svgFileName, toggleButton.IsChecked.GetValueOrDefault());
            SetButtonIcon(toggleButton, image);
        }
        
        /// <summary>
        /// Three-state buttons use the same Tag-based icon lookup as the SVG toggle buttons.
        /// </summary>
        private void ThreeStateButton_OnLoaded(object sender, RoutedEventArgs e)
        {
            UpdateImage(sender as System.Windows.Controls.Primitives.ToggleButton);
        }
    }
}
