/*
 * Holds two shared Infragistics value lists that pair enum values with display text. One list is
 * for FixOrderStatus values and one is for LocateType values. Both are filled once by the static
 * constructor and are exposed as static readonly fields, so every consumer shares the same two
 * instances and their items.
 */
using Infragistics.Win;

using RalvoLio.FixAPI.Enums;
using RalvoLio.Models.Locates.Enums;

namespace caltaVan.UI.ShortLocate;

internal static class ValueLists
{
    /// <summary>
    /// Maps each FixOrderStatus to its status text. Readonly only fixes the reference; items can
    /// still be added to the collection later.
    /// </summary>
    public static readonly ValueList LocateStatusMapping = new();

    /// <summary>
    /// Maps each LocateType to its type text, shared the same way as the status list.
    /// </summary>
    public static readonly ValueList LocateTypeMapping = new();

    /// <summary>
    /// The static constructor runs once before either field is first used, so both lists are
    /// already filled when any caller reads them. Items are added in the order written here.
    /// </summary>
    static ValueLists()
    {
        // Most entries reuse the enum name as text. The exceptions are Accepted ("Accepted for
        // Bidding"), Done ("Done for Day"), PartialFill ("Part. Filled"), PendingCancel ("Pending
        // Cxl") and the two other pending states, which are split into words.
        LocateStatusMapping.ValueListItems.Add( FixOrderStatus.Accepted,
                                                "Accepted for Bidding" );

        LocateStatusMapping.ValueListItems.Add( FixOrderStatus.Calculated,
                                                "Calculated" );

        LocateStatusMapping.ValueListItems.Add( FixOrderStatus.Canceled,
                                                "Canceled" );

        LocateStatusMapping.ValueListItems.Add( FixOrderStatus.Condition,
                                                "Condition" );

        LocateStatusMapping.ValueListItems.Add( FixOrderStatus.Done,
                                                "Done for Day" );

        LocateStatusMapping.ValueListItems.Add( FixOrderStatus.ETB, "ETB" );

        LocateStatusMapping.ValueListItems.Add( FixOrderStatus.Expired,
                                                "Expired" );

        LocateStatusMapping.ValueListItems.Add( FixOrderStatus.Filled, "Filled" );

        LocateStatusMapping.ValueListItems.Add( FixOrderStatus.New, "New" );

        LocateStatusMapping.ValueListItems.Add( FixOrderStatus.PartialFill,
                                                "Part. Filled" );

        LocateStatusMapping.ValueListItems.Add( FixOrderStatus.PendingCancel,
                                                "Pending Cxl" );

        LocateStatusMapping.ValueListItems.Add( FixOrderStatus.PendingNew,
                                                "Pending New" );

        LocateStatusMapping.ValueListItems.Add( FixOrderStatus.PendingReplace,
                                                "Pending Replace" );

        LocateStatusMapping.ValueListItems.Add( FixOrderStatus.Quoting,
                                                "Quoting" );

        LocateStatusMapping.ValueListItems.Add( FixOrderStatus.Rejected,
                                                "Rejected" );

        LocateStatusMapping.ValueListItems.Add( FixOrderStatus.Replaced,
                                                "Replaced" );

        LocateStatusMapping.ValueListItems.Add( FixOrderStatus.Stopped,
                                                "Stopped" );

        LocateStatusMapping.ValueListItems.Add( FixOrderStatus.Suspended,
                                                "Suspended" );

        LocateStatusMapping.ValueListItems.Add( FixOrderStatus.Unknown,
                                                "Unknown" );


        // Type entries mostly match their enum names. PreBorrow and SingleUse get hyphenated or
        // spaced forms, and Unknown is added before IntraDay.
        LocateTypeMapping.ValueListItems.Add( LocateType.Locate, "Locate" );

        LocateTypeMapping.ValueListItems.Add( LocateType.PreBorrow,
                                              "Pre-Borrow" );

        LocateTypeMapping.ValueListItems.Add( LocateType.SingleUse,
                                              "Single Use" );

        LocateTypeMapping.ValueListItems.Add( LocateType.Unknown, "Unknown" );

        LocateTypeMapping.ValueListItems.Add( LocateType.IntraDay, "IntraDay" );
    }
}
