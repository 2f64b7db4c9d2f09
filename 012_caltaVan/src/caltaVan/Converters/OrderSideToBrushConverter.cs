/*
 * Chooses a brush for an order side given as a FixSide value, a side label or a bool, for one-way
 * bindings. The five brushes are settable properties and are returned as set.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;
using RalvoLio.FixAPI.Enums;

namespace caltaVan.Converters
{
    public class OrderSideToBrushConverter : IValueConverter
    {
        public SolidColorBrush BuyColorBrush { get; set; }
        public SolidColorBrush SellColorBrush { get; set; }
        public SolidColorBrush ShortColorBrush { get; set; }
        public SolidColorBrush CoverColorBrush { get; set; }
        public SolidColorBrush DefaultColorBrush { get; set; }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            switch (value)
            {
                case null:
                    return DefaultColorBrush;

                // Known FixSide members map to their own brushes. Any other FixSide value falls
                // back to the buy brush, not the default one.
                case Enum enumValue when enumValue is FixSide side:
                    return side switch
                    {
                        FixSide.Buy => BuyColorBrush,
                        FixSide.Sell => SellColorBrush,
                        FixSide.SellShort => ShortColorBrush,
                        FixSide.BuyCover => CoverColorBrush,
                        _ => BuyColorBrush,
                    };

                // Labels are matched exactly and with case, and unknown text gets
                // DefaultColorBrush.
                case string strValue:
                    return strValue switch
                    {
                        "Buy" => BuyColorBrush,
                        "Sell" => SellColorBrush,
                        "Short" => ShortColorBrush,
                        "Cover" => CoverColorBrush,
                        _ => DefaultColorBrush
                    };

                // True means buy and false means sell.
                case bool boolValue:
                    return boolValue ? BuyColorBrush : SellColorBrush;

                // A value of any other type, such as a number, also gets the buy brush.
                default:
                    return BuyColorBrush;
            }
        }

        /// <summary>
        /// Throws, so the converter works only in one-way bindings.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

}
