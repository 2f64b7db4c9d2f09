/*
 * Converts a boolean into a WPF GridLength for binding row or column sizes: false or a non-bool
 * value collapses to zero width, and true takes the size written in the converter parameter.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace caltaVan.UI.MicrostructureFeed;

public sealed class BoolToGridLengthConverter : IValueConverter
{
   private static readonly GridLengthConverter GridLengthConv = new();

   public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
   {
      if (value is not bool visible || !visible)
         return new GridLength(0);

      // A missing or blank parameter makes true yield one star.
      if (parameter is not string text || string.IsNullOrWhiteSpace(text))
         return new GridLength(1, GridUnitType.Star);

      try
      {
         // Parsing is culture-invariant, so text such as "2*", "Auto" or "150" is read the same
         // everywhere, and unparsable text falls back to one star.
         return GridLengthConv.ConvertFromInvariantString(text) ?? new GridLength(1, GridUnitType.Star);
      }
      catch (FormatException)
      {
         return new GridLength(1, GridUnitType.Star);
      }
   }

   /// <summary>
   /// Converting back is not supported, and DoNothing leaves the bound source unchanged.
   /// </summary>
   public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => System.Windows.Data.Binding.DoNothing;
}
