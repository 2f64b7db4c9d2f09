/*
 * Colours the rows of a DevExpress TableView according to the alarm type of each row. Attaching
 * hooks CustomRowAppearance and detaching unhooks it. For each appearance request, the handler
 * finds the row's HiLoTickerRowViewModel and maps its AlarmType to a background and foreground
 * brush pair through GetBrushes. It then supplies the brush that matches the property the grid is
 * resolving. Every brush is a dependency property, so it can be set or bound from XAML. A null
 * brush, or an alarm type that has no mapping, leaves the grid's own appearance in place.
 */
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Core.ConditionalFormatting;
using Microsoft.Xaml.Behaviors;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;
using Control = System.Windows.Controls.Control;
using LightweightCellEditor = DevExpress.Xpf.Grid.LightweightCellEditor;
using LightweightCellEditorBase = DevExpress.Xpf.Grid.LightweightCellEditorBase;

namespace caltaVan.UI.HiLowTicker
{
    /// <summary>
    /// Behavior that applies brush-based row formatting rules to a <see cref="TableView"/>.
    /// </summary>
    public sealed class HiLowTickerCustomFormatBehavior : Behavior<TableView>
    {
        /// <summary>
        /// All six brush properties default to null. A null brush means that colour channel is not
        /// overridden for the alarm types that use it.
        /// </summary>
        public static readonly DependencyProperty PositiveBrushProperty =
            DependencyProperty.Register(nameof(PositiveBrush), typeof(Brush), typeof(HiLowTickerCustomFormatBehavior), new PropertyMetadata(null));

        public static readonly DependencyProperty NegativeBrushProperty =
            DependencyProperty.Register(nameof(NegativeBrush), typeof(Brush), typeof(HiLowTickerCustomFormatBehavior), new PropertyMetadata(null));

        public static readonly DependencyProperty YearForegroundProperty =
            DependencyProperty.Register(nameof(YearForeground), typeof(Brush), typeof(HiLowTickerCustomFormatBehavior), new PropertyMetadata(null));

        public static readonly DependencyProperty DayBackgroundProperty =
            DependencyProperty.Register(nameof(DayBackground), typeof(Brush), typeof(HiLowTickerCustomFormatBehavior), new PropertyMetadata(null));

        public static readonly DependencyProperty ExtendedHoursHighForegroundProperty =
            DependencyProperty.Register(nameof(ExtendedHoursHighForeground), typeof(Brush), typeof(HiLowTickerCustomFormatBehavior), new PropertyMetadata(null));

        public static readonly DependencyProperty ExtendedHoursLowForegroundProperty =
            DependencyProperty.Register(nameof(ExtendedHoursLowForeground), typeof(Brush), typeof(HiLowTickerCustomFormatBehavior), new PropertyMetadata(null));

        public Brush PositiveBrush
        {
            get => (Brush)GetValue(PositiveBrushProperty);
            set => SetValue(PositiveBrushProperty, value);
        }

        public Brush NegativeBrush
        {
            get => (Brush)GetValue(NegativeBrushProperty);
            set => SetValue(NegativeBrushProperty, value);
        }

        public Brush YearForeground
        {
            get => (Brush)GetValue(YearForegroundProperty);
            set => SetValue(YearForegroundProperty, value);
        }

        public Brush DayBackground
        {
            get => (Brush)GetValue(DayBackgroundProperty);
            set => SetValue(DayBackgroundProperty, value);
        }

        public Brush ExtendedHoursHighForeground
        {
            get => (Brush)GetValue(ExtendedHoursHighForegroundProperty);
            set => SetValue(ExtendedHoursHighForegroundProperty, value);
        }

        public Brush ExtendedHoursLowForeground
        {
            get => (Brush)GetValue(ExtendedHoursLowForegroundProperty);
            set => SetValue(ExtendedHoursLowForegroundProperty, value);
        }

        protected override void OnAttached()
        {
            base.OnAttached();
            // From here on, every row appearance query on the attached view passes through
            // OnCustomRowAppearance.
            AssociatedObject.CustomRowAppearance += OnCustomRowAppearance;
        }

        protected override void OnDetaching()
        {
            // Removing the handler stops the behavior from formatting rows once it is detached
            // from the view.
            AssociatedObject.CustomRowAppearance -= OnCustomRowAppearance;
            base.OnDetaching();
        }

        private void OnCustomRowAppearance(object? sender, CustomRowAppearanceEventArgs e)
        {
            // The handler gives up unless the sender is a TableView, the row handle is not
            // int.MinValue, and the grid row is a HiLoTickerRowViewModel. Any other row keeps its
            // default appearance.
            if (sender is not TableView tableView ||
                e.RowHandle == int.MinValue ||
                tableView.Grid.GetRow(e.RowHandle) is not HiLoTickerRowViewModel rowItem)
                return;

            var brushes = GetBrushes(rowItem.AlarmType);

            // A null pair means the alarm type has no mapping, so nothing is overridden.
            if (brushes is not var (background, foreground))
                return;

            // The background branch is exclusive: if the property is a background property and the
            // background brush is null, the request is left unhandled and the foreground brush is
            // not tried.
            if (IsBackgroundProperty(e.Property))
            {
                if (background is not null)
                {
                    // Setting Handled alongside Result is what makes the grid use this brush
                    // instead of its own.
                    e.Result = background;
                    e.Handled = true;
                }
            }
            else if (IsForegroundProperty(e.Property) && foreground is not null)
            {
                e.Result = foreground;
                e.Handled = true;
            }
        }

        /// <summary>
        /// The same brushes serve different roles by alarm type. Year high and low colour the row
        /// background with PositiveBrush or NegativeBrush and share YearForeground for text. Day
        /// alarms share DayBackground and colour the text instead. For example, DayLow gives
        /// DayBackground behind NegativeBrush text. Pre-market and post-market alarms of the same
        /// direction get identical brushes.
        /// </summary>
        private (Brush? background, Brush? foreground)? GetBrushes(AlarmType alarmType) =>
            alarmType switch
            {
                AlarmType.YearHigh => (PositiveBrush, YearForeground),
                AlarmType.YearLow => (NegativeBrush, YearForeground),
                AlarmType.DayHigh => (DayBackground, PositiveBrush),
                AlarmType.DayLow => (DayBackground, NegativeBrush),
                AlarmType.PreMarketHigh or AlarmType.PostMarketHigh =>
                    (DayBackground, ExtendedHoursHighForeground),
                AlarmType.PreMarketLow or AlarmType.PostMarketLow =>
                    (DayBackground, ExtendedHoursLowForeground),
                _ => null
            };

        /// <summary>
        /// The grid may ask about the foreground through the standard Control property or through
        /// the DevExpress lightweight cell editor's own property, so either one counts.
        /// </summary>
        private static bool IsForegroundProperty(DependencyProperty property) =>
            property == Control.ForegroundProperty || property == LightweightCellEditorBase.ForegroundProperty;

        /// <summary>
        /// Background can be requested through any of three properties, depending on the element
        /// being painted, so all three are accepted.
        /// </summary>
        private static bool IsBackgroundProperty(DependencyProperty property) =>
            property == Control.BackgroundProperty || property == TextElement.BackgroundProperty ||
            property == LightweightCellEditor.BackgroundProperty;
    }
}
