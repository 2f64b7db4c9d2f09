/*
 * Reflection helpers for display metadata. They read the DisplayFormat, DisplayName or Description
 * attribute of a named property, and test whether a type or a value is numeric. The attribute
 * getters return null when the property lacks that attribute. Because of the null-forgiving
 * operator, an unknown property name makes the call throw instead of returning null.
 */
using System.ComponentModel;
using System.Reflection;
using System.ComponentModel.DataAnnotations;

namespace RalvoLio.DataClient.Extensions;

public static class MetaExtensions
{
    /// <summary>
    /// Tests the runtime type, so a boxed int? holding a value arrives as int. A null obj throws
    /// when GetType is called.
    /// </summary>
    public static bool IsNumeric(this object obj) => IsNumeric(obj.GetType());

    public static DisplayFormatAttribute? GetDisplayFormat(this Type type, string property) =>
        type.GetProperty(property)!.GetCustomAttribute(typeof(DisplayFormatAttribute)) as DisplayFormatAttribute;

    public static DisplayNameAttribute? GetDisplayName(this Type type, string property) =>
        type.GetProperty(property)!.GetCustomAttribute(typeof(DisplayNameAttribute)) as DisplayNameAttribute;

    public static DescriptionAttribute? GetDescription(this Type type, string property) =>
        type.GetProperty(property)!.GetCustomAttribute(typeof(DescriptionAttribute)) as DescriptionAttribute;

    /// <summary>
    /// Requires an exact type match: enums, char and bool give false. The nullable branches only
    /// matter when a Type is passed in directly.
    /// </summary>
    public static bool IsNumeric(Type type) =>
    type == typeof(byte) ||
    type == typeof(sbyte) ||
    type == typeof(short) ||
    type == typeof(ushort) ||
    type == typeof(int) ||
    type == typeof(uint) ||
    type == typeof(long) ||
    type == typeof(ulong) ||
    type == typeof(nint) ||
    type == typeof(nuint) ||
    type == typeof(System.Numerics.BigInteger) ||
    type == typeof(float) ||
    type == typeof(double) ||
    type == typeof(decimal) ||

    type == typeof(byte?) ||
    type == typeof(sbyte?) ||
    type == typeof(short?) ||
    type == typeof(ushort?) ||
    type == typeof(int?) ||
    type == typeof(uint?) ||
    type == typeof(long?) ||
    type == typeof(ulong?) ||
    type == typeof(nint?) ||
    type == typeof(nuint?) ||
    type == typeof(System.Numerics.BigInteger?) ||
    type == typeof(float?) ||
    type == typeof(double?) ||
    type == typeof(decimal?);
}
