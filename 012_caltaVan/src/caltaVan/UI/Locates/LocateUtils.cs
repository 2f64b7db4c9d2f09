/*
 * Turns locate enums into display text and supplies a one-way binding converter for the Max label.
 */
using System.Globalization;
using System.Windows.Data;
using RalvoLio.FixAPI.Enums;
using RalvoLio.Models.Locates.Enums;


namespace caltaVan.UI.Locates;

public class LocateUtils
{
    /// <summary>
    /// Seconds a pending quote lives; PendingLocateViewModel.StartTimer adds this to the item's
    /// time.
    /// </summary>
    public const int LocateExpiration = 30;

    /// <summary>
    /// Only the two multi-word types get spaced labels; any other value shows its enum name.
    /// </summary>
    public static string LocateTypeToStringConverter(LocateType locateType)
    {
        return locateType switch
        {
            LocateType.PreBorrow => "Pre-Borrow",
            LocateType.SingleUse => "Single Use",
            _ => locateType.ToString()
        };
    }

    /// <summary>
    /// Most statuses keep their name with spaces added, and a few are shortened. Any unlisted value
    /// falls back to ToString, which for an undefined value gives its number.
    /// </summary>
    public static string LocateStatusToString(FixOrderStatus status)
    {
        return status switch
        {
            FixOrderStatus.AcceptedForBidding => "Accepted for Bidding",
            FixOrderStatus.Calculated => "Calculated",
            FixOrderStatus.Canceled => "Canceled",
            FixOrderStatus.Condition => "Condition",
            FixOrderStatus.DoneForDay => "Done for Day",
            FixOrderStatus.ETB => "ETB",
            FixOrderStatus.Expired => "Expired",
            FixOrderStatus.Filled => "Filled",
            FixOrderStatus.New => "New",
            FixOrderStatus.PartiallyFilled => "Part. Filled",
            FixOrderStatus.PendingCancel => "Pending Cxl",
            FixOrderStatus.PendingNew => "Pending New",
            FixOrderStatus.PendingReplace => "Pending Replace",
            FixOrderStatus.Quoting => "Quoting",
            FixOrderStatus.Rejected => "Rejected",
            FixOrderStatus.Replaced => "Replaced",
            FixOrderStatus.Stopped => "Stopped",
            FixOrderStatus.Suspended => "Suspended",
            FixOrderStatus.Unknown => "Unknown",
            _ => status.ToString()
        };
    }
}

public class LocateMaxToStringConverter : IValueConverter
{
    private const string contentName = "Max";

    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        // A non-int value, null included, yields plain Max.
        if (value is int locateMax)
        {
            // Zero or less reads Max; 500 reads "Max (500)".
            return locateMax switch
            {
                var x when x <= 0 => contentName,
                _ => $"{contentName} ({locateMax})",
            };
        }

        return contentName;
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        // One-way only: a two-way binding throws when it writes back.
        throw new NotSupportedException();
    }
}
