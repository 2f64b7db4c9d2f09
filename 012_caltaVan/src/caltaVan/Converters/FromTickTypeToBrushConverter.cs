/*
 * Picks a brush from a tick's text label for one-way bindings. The five brushes are public
 * settable properties and are returned as set, so an unset brush yields null. Null and
 * unrecognised labels get DefaultColorBrush.
 */
using Microsoft.Extensions.Logging;
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;

namespace caltaVan.Converters
{
    public class FromTickTypeToBrushConverter : IValueConverter
    {
        public SolidColorBrush DefaultColorBrush { get; set; }
        public SolidColorBrush AboveAskColorBrush { get; set; }
        public SolidColorBrush BelowBidColorBrush { get; set; }
        public SolidColorBrush AtAskColorBrush { get; set; }
        public SolidColorBrush AtBidColorBrush { get; set; }

        /// <summary>
        /// Looked up through the service-provider extension on each access rather than stored.
        /// </summary>
        private ILogger Logger { get { return IServiceProviderExtensions.Logger<FromTickTypeToBrushConverter>(this); } }

        private object ConvertEnum(object value, Type targetType, object parameter)
        {
            if (value == null)
            {
                return DefaultColorBrush;
            }
            else if (value is string)
            {
                var strInput = (string)value;
                
                // Labels must match exactly, including case and spacing, so "above ask" falls to
                // the default brush.
                switch (strInput)
                {
                    case "Above Ask":
                        return AboveAskColorBrush;
                    case "Below Bid":
                        return BelowBidColorBrush;
                    case "At Ask":
                        return AtAskColorBrush;
                    case "At Bid":
                        return AtBidColorBrush;
                    default:
                        return DefaultColorBrush;
                }
            }

            // Any value that is neither null nor a string, including an enum value, is logged as
            // an error and gets the default brush.
            Logger.LogError("This converter did not receive an Enum. It instead received '{value}'.", value);
            return DefaultColorBrush;
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return ConvertEnum(value, targetType, parameter);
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
