/*
 * Groups a control, a font, a toolbars manager and two exclusion lists of buttons and controls
 * into one object. Every property is required and init-only, so each must be given in the object
 * initializer and none can change afterward.
 */
namespace caltaVan.UI;

using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinToolbars;
    
public class ColoringInfo
{
    public required System.Windows.Forms.Control Control { get; init; }
    public required System.Drawing.Font UltraButtonFont { get; init; }
    /// <summary>
    /// Callers must supply this list even when nothing is excluded, for example as an empty list.
    /// </summary>
    public required System.Collections.Generic.IReadOnlyList<Infragistics.Win.Misc.UltraButton> UltraButtonsToIgnore { get; init; }
    public required Infragistics.Win.UltraWinToolbars.UltraToolbarsManager ToolbarsManager { get; init; } 
    public required System.Collections.Generic.IReadOnlyList<System.Windows.Forms.Control> ControlsToIgnore { get; init; }
}
