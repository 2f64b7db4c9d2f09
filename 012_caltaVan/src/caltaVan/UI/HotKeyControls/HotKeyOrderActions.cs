/*
 * Lists the order action names offered to hot keys, which is Cancel Order alone.
 */
using System.Collections.Generic;

namespace caltaVan.UI.HotKeyControls;

public static class HotKeyOrderActions
{
    public const string CancelOrder = "Cancel Order";

    public static IReadOnlyList<string> Available { get; } = [CancelOrder];
}
