using System;
using System.Globalization;

namespace caltaVan.Core;

/// <summary>Conversion of a value held as <see cref="object"/> to the type the caller expects.</summary>
public static class ObjectExtensions
{
    /// <summary>
    /// Gives <paramref name="value"/> as <typeparamref name="T"/>: as it is when it already is one,
    /// the default for null, an enum member for a number, a converted value for other convertible
    /// values; anything else is cast (and throws when it is not a <typeparamref name="T"/>).
    /// </summary>
    public static T To<T>(this object? value)
    {
        if (value is T same)
        {
            return same;
        }

        if (value is null)
        {
            return default!;
        }

        var target = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
        if (target.IsEnum)
        {
            return (T)Enum.ToObject(target, value);
        }

        if (value is IConvertible && typeof(IConvertible).IsAssignableFrom(target))
        {
            return (T)Convert.ChangeType(value, target, CultureInfo.InvariantCulture);
        }

        return (T)value;
    }
}
