using System;
using System.Collections;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace caltaVan.Converters;

/// <summary>
/// Converts a bound collection property to a Visibility value.
/// If the collection is null or empty, the Visibility is Collapsed.
/// For any other number of child items, the Visibility is Visible.
/// Optionally the boolean result may be inverted by setting the converter parameter to "Invert".
/// </summary>
public class NullOrEmptyCollectionToVisibilityConverter : IValueConverter
{


    #region IValueConverter Members

    /// <summary>
    /// A parameter equal to "Invert" in any case swaps the result. Null or empty collections
    /// collapse the element.
    /// </summary>
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        bool invert = false;
        if (parameter is string && (((string)parameter).Equals("Invert", StringComparison.OrdinalIgnoreCase)))
        {
            invert = true;
        }

        Visibility visibility;
        if (value == null)
        {
            visibility = Visibility.Collapsed;
        }
        else
        {
            var collection = value as ICollection;
            if (collection != null)
            {
                visibility = collection.Count == 0 ? Visibility.Collapsed : Visibility.Visible;
            }
            else
            {
                // Non-null values that are not an ICollection, including a lazy IEnumerable, are
                // always shown, because they are not counted.
                visibility = Visibility.Visible;
            }
        }

        return invert
            ? (visibility == Visibility.Visible ? Visibility.Collapsed : Visibility.Visible)
            : visibility;
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        throw new NotImplementedException();
    }
    #endregion
}
