/*
 * Named Level II color themes, with display names from Description attributes and values 0 to 2.
 */
namespace caltaVan.UI.Level2View;

using System.ComponentModel;

using BaseClasses.Reflection;

public enum L2ColorTheme
{
    [Description("New DalmeTix")] NewDalmeTix,
    [Description("Old Classic")] OldClassic,
    [Description("Sterling Green")] SterlingGreen
}
