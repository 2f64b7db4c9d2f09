/*
 * Decides whether an order-entry field is shown for the selected FixOrderType, and returns a
 * Visibility despite the name. Each instance serves one field, chosen through FieldType, and
 * Convert passes the order type to that field's rule. Anything that is not a FixOrderType gets
 * Collapsed, and so does any field type without a rule.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using RalvoLio.FixAPI.Enums;

namespace caltaVan.Converters
{
    public class OrderTypeToEnablePriceFieldConverter : IValueConverter
    {
        /// <summary>
        /// Set per converter instance, it selects which rule in Convert applies.
        /// </summary>
        public OrderFieldType FieldType { get; set; }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            FixOrderType orderType;
            if (value is FixOrderType fixOrderType)
            {
                orderType = fixOrderType;
            }
            else
            {
                return Visibility.Collapsed;
            }

            switch (FieldType)
            {
                case OrderFieldType.Price:
                    return GetResultForPriceField(orderType);

                case OrderFieldType.StopPrice:
                    return GetResultForStopPriceField(orderType);

                case OrderFieldType.LowPrice:
                case OrderFieldType.HighPrice:
                    return GetResultForLowOrHighPriceField(orderType);

                case OrderFieldType.TrailAmount:
                    return orderType == FixOrderType.TrailingStop ? Visibility.Visible : Visibility.Collapsed;

                case OrderFieldType.PegInstruction:
                    return orderType == FixOrderType.PegPrice ? Visibility.Visible : Visibility.Collapsed;

                default:
                    return Visibility.Collapsed;
            }            
        }

        /// <summary>
        /// The price field is hidden only for the six listed types and is shown for every other
        /// type, such as StopLimit.
        /// </summary>
        private Visibility GetResultForPriceField(FixOrderType orderType)
        {
            Visibility result;
            switch (orderType)
            {
                case FixOrderType.Market:
                case FixOrderType.MarketOnClose:
                case FixOrderType.Stop:
                case FixOrderType.MarketOnOpen:
                case FixOrderType.PreviousClosePeg:
                case FixOrderType.TrailingStop:
                    result = Visibility.Collapsed;
                    break;
                
                default:
                    result = Visibility.Visible;
                    break;
            }

            return result;
        }

        /// <summary>
        /// Stop and StopLimit are the only types that show a stop price. A StopLimit order shows
        /// both this field and the price field, while a Stop order shows only this one.
        /// </summary>
        private Visibility GetResultForStopPriceField(FixOrderType orderType)
        {
            return (orderType == FixOrderType.Stop || orderType == FixOrderType.StopLimit) ? Visibility.Visible : Visibility.Collapsed;
        }

        /// <summary>
        /// The low and high price fields share one rule and appear only for PreviousClosePeg, the
        /// same type that hides the price field.
        /// </summary>
        private Visibility GetResultForLowOrHighPriceField(FixOrderType orderType)
        {
            return orderType == FixOrderType.PreviousClosePeg ? Visibility.Visible : Visibility.Collapsed;
        }

        /// <summary>
        /// Throws, so bindings that use this converter must be one-way.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
