/*
 * Names a component kind; two ids are equal exactly when their Name strings match,
 * case-sensitively.
 */
using caltaVan.SettingsUtilityTools;

namespace caltaVan.Core.Component;

public readonly record struct ComponentId(string Name)
{
    public static ComponentId FromName(string name) => new(name);

    /// <summary>
    /// Uses the enum member's name, so it equals FromName with that same name.
    /// </summary>
    public static ComponentId FromFormType(FormTypeEnum formType) => new(formType.ToString());

    public static ComponentId FromTypeWindows(TypeWindows typeWindows) => new(typeWindows.ToString());

    public override string ToString() => Name;
}
