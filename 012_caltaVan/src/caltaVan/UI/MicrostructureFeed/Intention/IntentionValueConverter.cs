/*
 * WPF value converters that render intention breakdown rows. Contributions become signed
 * one-decimal text, which is blank for Summary rows. Sign and category become coloured brushes.
 * Each converter is one-way, and ConvertBack throws NotSupportedException. The brushes are built
 * and frozen once in static constructors, so every binding shares the same immutable instances.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;

namespace caltaVan.UI.MicrostructureFeed.Intention;

public sealed class IntentionContributionConverter : IValueConverter
{
  public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
  {
    // Accepts either the view-model row or the record struct; any other value maps to Summary and
    // so renders empty.
    var (contribution, category) = value switch
    {
      IntentionRowVm row         => (row.Contribution, row.Category),
      IntentionFeatureRow snap   => (snap.Contribution, snap.Category),
      _                          => (0.0, IntentionFeatureCategory.Summary)
    };

    if (category == IntentionFeatureCategory.Summary) return string.Empty;

    // The three format sections give 0.34 → "+0.3" and -0.46 → "-0.5". A nonzero value that rounds
    // to zero, such as 0.04, uses the third section and shows "0.0". The invariant culture keeps
    // '.' as the separator.
    return contribution.ToString("+0.0;-0.0;0.0", CultureInfo.InvariantCulture);
  }

  public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) =>
    throw new NotSupportedException();
}

/// <summary>
/// Expects values[0] as the contribution and values[1] as the category. A non-double contribution
/// shows as "0.0", and a missing or non-category second value shows nothing.
/// </summary>
public sealed class IntentionContributionMultiConverter : IMultiValueConverter
{
  public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
  {
    if (values.Length < 2) return string.Empty;
    if (values[1] is not IntentionFeatureCategory cat || cat == IntentionFeatureCategory.Summary)
      return string.Empty;
    var contribution = values[0] is double d ? d : 0.0;
    return contribution.ToString("+0.0;-0.0;0.0", CultureInfo.InvariantCulture);
  }

  public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture) =>
    throw new NotSupportedException();
}

public sealed class IntentionSignBrushConverter : IValueConverter
{
  private static readonly Brush BullBrush = new SolidColorBrush(Color.FromRgb(0x4C, 0xAF, 0x50));
  private static readonly Brush BearBrush = new SolidColorBrush(Color.FromRgb(0xE5, 0x39, 0x35));
  private static readonly Brush NeutralBrush = new SolidColorBrush(Color.FromRgb(0xA0, 0xA0, 0xA0));

  /// <summary>
  /// Frozen brushes are immutable, so the shared static instances can be used from any thread and
  /// across bindings.
  /// </summary>
  static IntentionSignBrushConverter()
  {
    BullBrush.Freeze();
    BearBrush.Freeze();
    NeutralBrush.Freeze();
  }

  public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
  {
    var contribution = value is double d ? d : 0.0;
    // A dead zone of ±0.01 keeps near-zero contributions grey rather than flickering between green
    // and red.
    if (contribution > 0.01) return BullBrush;
    if (contribution < -0.01) return BearBrush;
    return NeutralBrush;
  }

  public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) =>
    throw new NotSupportedException();
}

public sealed class IntentionCategoryStripeConverter : IValueConverter
{
  private static readonly Brush StructuralBrush =
    new SolidColorBrush(Color.FromRgb(0x5A, 0x9F, 0xFF));
  private static readonly Brush DynamicBrush =
    new SolidColorBrush(Color.FromRgb(0xFF, 0xB3, 0x00));
  private static readonly Brush EventBrush =
    new SolidColorBrush(Color.FromRgb(0xBB, 0x6B, 0xD9));
  private static readonly Brush SummaryBrush =
    new SolidColorBrush(Color.FromRgb(0x60, 0x60, 0x60));

  static IntentionCategoryStripeConverter()
  {
    StructuralBrush.Freeze();
    DynamicBrush.Freeze();
    EventBrush.Freeze();
    SummaryBrush.Freeze();
  }

  public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
  {
    // Unset or non-category values fall back to the summary stripe.
    if (value is not IntentionFeatureCategory cat) return SummaryBrush;
    return cat switch
    {
      IntentionFeatureCategory.Structural  => StructuralBrush,
      IntentionFeatureCategory.Dynamic     => DynamicBrush,
      IntentionFeatureCategory.EventImpulse => EventBrush,
      _                                   => SummaryBrush
    };
  }

  public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) =>
    throw new NotSupportedException();
}
