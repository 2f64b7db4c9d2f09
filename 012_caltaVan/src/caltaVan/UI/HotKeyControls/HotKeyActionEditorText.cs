/*
 * Shared user-facing text for hotkey editors. Because these are const, each string is compiled
 * into every assembly that uses it, so a changed text takes effect there only after that assembly
 * is rebuilt.
 */
namespace caltaVan.UI.HotKeyControls;

/*
	Intended for reuse of strings for HotKeys
*/
public static class HotKeyActionEditorText
{
	// Text for global HotKeys
    public const string GlobalHotKeyAdvisory = "Systemwide HotKeys are always in effect regardless of whether the application has focus." +
	                                           "\nThey will bring the application into focus and will have exclusivity over the HotKey within the operating system.";
	
    public const string GlobalHotKeyInfo = "This global HotKey can be invoked from most windows in your layout.";
    /// <summary>
    /// The parts of this and GlobalHotKeyAdvisory are joined at compile time into one constant.
    /// </summary>
    public const string GlobalHotKeyInfo2 = "Use this HotKey to quickly set focus to the last-used MarketDepth (Level II) window or to " +
	                                        "toggle among all open MarketDepth (Level II) windows.";

    /// <summary>
    /// Uses the wording of GlobalHotKeyInfo2, applied to Chart windows instead of MarketDepth
    /// windows.
    /// </summary>
    public const string ToggleChartsInfo2 = "Use this HotKey to quickly set focus to the last-used Chart window or to toggle among all open Chart windows.";
}
