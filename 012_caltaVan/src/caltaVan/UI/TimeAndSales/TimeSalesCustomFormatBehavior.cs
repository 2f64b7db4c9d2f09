/*
 * Colors the foreground of trade rows in a DevExpress TableView according to each trade's tick
 * type, using four brushes that can be set or bound from XAML. Attaching hooks the view's
 * CustomRowAppearance event, and detaching unhooks it. Rows that are not trades, tick types
 * outside the four listed, and brushes left null keep the grid's normal appearance.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using BaseUtils.Markets;
using RalvoLio.DataClient.Subscriptions;
using DevExpress.Xpf.Core.ConditionalFormatting;
using DevExpress.Xpf.Grid;
using Microsoft.Xaml.Behaviors;
using IServiceProvider = System.IServiceProvider;

namespace caltaVan.UI.TimeAndSales
{
    public class TimeSalesCustomFormatBehavior : Behavior<TableView>
    {
        /// <summary>
        /// Each brush defaults to null, which leaves its tick type uncolored.
        /// </summary>
        public static readonly DependencyProperty AboveAskForegroundProperty = DependencyProperty.Register(
            "AboveAskForeground", typeof(Brush), typeof(TimeSalesCustomFormatBehavior),
            new PropertyMetadata(default(Brush)));

        public static readonly DependencyProperty AtAskForegroundProperty = DependencyProperty.Register(
            "AtAskForeground", typeof(Brush), typeof(TimeSalesCustomFormatBehavior),
            new PropertyMetadata(default(Brush)));

        public static readonly DependencyProperty AtBidForegroundProperty = DependencyProperty.Register(
            "AtBidForeground", typeof(Brush), typeof(TimeSalesCustomFormatBehavior),
            new PropertyMetadata(default(Brush)));

        public static readonly DependencyProperty BelowBidForegroundProperty = DependencyProperty.Register(
            "BelowBidForeground", typeof(Brush), typeof(TimeSalesCustomFormatBehavior),
            new PropertyMetadata(default(Brush)));

        public Brush BelowBidForeground
        {
            get => (Brush) GetValue(BelowBidForegroundProperty);
            set => SetValue(BelowBidForegroundProperty, value);
        }

        public Brush AtBidForeground
        {
            get => (Brush) GetValue(AtBidForegroundProperty);
            set => SetValue(AtBidForegroundProperty, value);
        }

        public Brush AtAskForeground
        {
            get => (Brush) GetValue(AtAskForegroundProperty);
            set => SetValue(AtAskForegroundProperty, value);
        }

        public Brush AboveAskForeground
        {
            get => (Brush) GetValue(AboveAskForegroundProperty);
            set => SetValue(AboveAskForegroundProperty, value);
        }


        protected override void OnAttached()
        {
            base.OnAttached();
            AssociatedObject.CustomRowAppearance += OnCustomRowAppearance;
        }

        protected override void OnDetaching()
        {
            base.OnDetaching();
            AssociatedObject.CustomRowAppearance -= OnCustomRowAppearance;
        }

        /// <summary>
        /// Acts only when the grid asks for the Foreground property of a row whose handle is not
        /// int.MinValue and whose row object is a TimeAndSalesItemViewModel.
        /// </summary>
        private void OnCustomRowAppearance(object sender, CustomRowAppearanceEventArgs e)
        {
            bool IsForegroundProperty(DependencyProperty property) =>
                ReferenceEquals(property, Control.ForegroundProperty);

            if (IsForegroundProperty(e.Property) &&
                sender is TableView tv &&
                e.RowHandle != int.MinValue &&
                tv.Grid.GetRow(e.RowHandle) is TimeAndSalesItemViewModel item)
            {
                if (item.Underlying.DataType != TimeAndSaleDataType.Trade)
                    return;

                // For example, a trade with tick type AtBid takes AtBidForeground; any other tick
                // type maps to null and is left alone.
                var brush = item.Underlying.TickType switch
                {
                    TradeTickType.AboveAsk => AboveAskForeground,
                    TradeTickType.AtAsk => AtAskForeground,
                    TradeTickType.AtBid => AtBidForeground,
                    TradeTickType.BelowBid => BelowBidForeground,
                    _ => null
                };

                if (brush != null)
                {
                    // Result is set only when a brush was found, and Handled marks that this
                    // handler supplied the value.
                    e.Result = brush;
                    e.Handled = true;
                }
            }
        }
    }
}
