namespace caltaVan.UI.Enums;

/* Enum to facilitate alerting the user when the layout is changed that it will be saved, or making the decision
 * without asking.
 *
 * If the Strategy is AskAlways, they will be asked for each change made to the layout - very intrusive.
 * Else if AutoSave, it will be saved without asking.
 * Else not saved at all.
 */
public enum SaveLayoutStrategy
{
    /// <summary>
    /// AskAlways prompts on every layout change, AutoSave saves silently, and DoNotSave drops the
    /// change.
    /// </summary>
    AskAlways, //Alert user, get selection, save if necessary
    AutoSave,  //Save immediately after layout modification
    DoNotSave  //Do not save the layout when it's modified
}
