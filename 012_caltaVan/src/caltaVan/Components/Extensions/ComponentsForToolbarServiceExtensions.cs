/*
 * Builds ribbon view models from the components held by a toolbar service. RegisterAll fills the
 * service from the static registration list and turns null keys into separators. PopulateWpfShell
 * filters the service's components through key resolution and sorts them into groups ordered by
 * WpfShellRibbonKeys. It removes duplicates and turns each entry into a popup button, a shell
 * extra such as the caller's Windows button, or a plain or split button bound to the open command.
 * Populate instead puts every component into one flat group, and all paths flatten captions to one
 * line and take glyphs from icons, falling back to images.
 */
using System.Collections.Generic;
using caltaVan.Core.Component;
using caltaVan.ViewModels;
using caltaVan.ViewModels.Ribbon;

namespace caltaVan.Components.Extensions
{
    public static class ComponentsForToolbarServiceExtensions
    {
        /// <summary>Registers all components with a toolbar service.</summary>
        public static void RegisterAll(this IComponentsForToolbarService service)
        {
            // Entries with a null key become separators, and all other entries are added in list
            // order.
            foreach (var registration in ComponentRegistrations.GetRegistrations())
                if (registration.Key == null)
                    service.AddSeparator();
                else
                    service.Add(registration);
        }

        /// <summary>Populates the WPF ribbon with a grouped "Main" tab and wires up the open command.</summary>
        public static void PopulateWpfShell(this IComponentsForToolbarService service,
            RibbonViewModel ribbon, System.Windows.Input.ICommand openCommand,
            IComponentDefinitionProvider definitions,
            RibbonWindowsButtonViewModel windowsButton = null,
            System.Collections.Generic.IEnumerable<IRibbonPopupContentFactory> popupFactories = null)
        {
            // A case-insensitive map; when two factories share a ComponentKey, the later one
            // replaces the earlier.
            var popupFactoryByKey = new System.Collections.Generic.Dictionary<string, IRibbonPopupContentFactory>(
                System.StringComparer.OrdinalIgnoreCase);
            if (popupFactories != null)
                foreach (var f in popupFactories)
                    popupFactoryByKey[f.ComponentKey] = f;

            var groupsByKey = new System.Collections.Generic.Dictionary<string, RibbonGroupViewModel>(
                System.StringComparer.Ordinal);
            // Creating these groups first lets them be emitted in GroupOrder later; any that stay
            // empty are dropped at the end.
            foreach (var groupKey in WpfShellRibbonKeys.GroupOrder)
                groupsByKey[groupKey] = new RibbonGroupViewModel(groupKey);

            // One case-insensitive set holds popup keys, resolved shell-extra keys and component
            // id names, so each appears at most once on the ribbon.
            var seen = new System.Collections.Generic.HashSet<string>(System.StringComparer.OrdinalIgnoreCase);
            foreach (var info in service.Components)
            {
                if (info == null || info.Key == null)
                    continue;

                // Skip sub-menu containers.
                if (info.Items != null && info.Items.Count > 0)
                    continue;

                var resolvedKey = WpfShellRibbonKeys.Resolve(info.Key);
                // An entry is kept if its key resolves to itself, if it is flagged to keep its own
                // caption, or if no toolbar entry carries the resolved key; otherwise it is
                // skipped.
                var preferSourceCaption = string.Equals(info.Key, resolvedKey, System.StringComparison.OrdinalIgnoreCase) ||
                                          WpfShellRibbonKeys.PreferSourceCaption(info.Key) ||
                                          !HasToolbarKey(service, resolvedKey);
                if (!preferSourceCaption)
                    continue;

                var def = definitions.GetComponent(resolvedKey);
                // Group resolution receives the definition only when it is a native catalog view,
                // and null otherwise.
                var groupKey = WpfShellRibbonKeys.ResolveGroup(
                    info,
                    WpfShellRibbonKeys.IsNativeCatalogView(def) ? def : null);
                // Groups missing from GroupOrder are created on demand and later appended after
                // the ordered ones.
                if (!groupsByKey.TryGetValue(groupKey, out var group))
                {
                    group = new RibbonGroupViewModel(groupKey);
                    groupsByKey[groupKey] = group;
                }

                if (info.Type == ComponentType.PopupControl)
                {
                    // Popups are matched on their original key, not the resolved one.
                    if (!seen.Add(info.Key))
                        continue;
                    var popup = CreatePopupViewModel(info, popupFactoryByKey);
                    if (popup != null)
                        group.Items.Add(popup);
                    continue;
                }

                if (WpfShellRibbonKeys.IsShellExtra(resolvedKey))
                {
                    if (!seen.Add(resolvedKey))
                        continue;

                    // The caller's Windows button is reused rather than built: it takes the
                    // caption, the glyphs and the resolved key from this entry, and its Command
                    // stays as the caller set it.
                    if (windowsButton != null && string.Equals(resolvedKey, "Windows", System.StringComparison.OrdinalIgnoreCase))
                    {
                        windowsButton.Caption = FlattenWpfRibbonCaption(info.Name);
                        windowsButton.Glyph = LoadWpfGlyph(info, large: false);
                        windowsButton.LargeGlyph = LoadWpfGlyph(info, large: true);
                        windowsButton.CommandParameter = resolvedKey;
                        group.Items.Add(windowsButton);
                        continue;
                    }

                    var shellItem = ToViewModel(info, openCommand, resolvedKey);
                    if (shellItem != null)
                        group.Items.Add(shellItem);
                    continue;
                }

                // Only native catalog views are added, once per component id.
                if (WpfShellRibbonKeys.IsNativeCatalogView(def) && def != null)
                {
                    // Several toolbar entries can resolve to the same definition; only the first
                    // entry for each component id becomes a button.
                    if (!seen.Add(def.ComponentId.Name))
                        continue;

                    var item = ToViewModel(info, openCommand, resolvedKey);
                    if (item != null)
                        group.Items.Add(item);
                }
            }

            // The Account and Application groups are reordered against fixed item lists only after
            // every item has been added.
            if (groupsByKey.TryGetValue("Account", out var accountGroup))
                WpfShellRibbonKeys.PreferItemOrder(accountGroup, WpfShellRibbonKeys.AccountItemOrder);
            if (groupsByKey.TryGetValue("Application", out var appGroup))
                WpfShellRibbonKeys.PreferItemOrder(appGroup, WpfShellRibbonKeys.ApplicationItemOrder);

            var mainTab = new RibbonTabViewModel("Main");
            foreach (var groupKey in WpfShellRibbonKeys.GroupOrder)
            {
                if (!groupsByKey.TryGetValue(groupKey, out var grp) || grp.Items.Count <= 0)
                    continue;

                mainTab.Groups.Add(grp);
            }

            // Groups not named in GroupOrder follow in the dictionary's enumeration order, and
            // empty ones are skipped.
            foreach (var extra in groupsByKey)
            {
                if (System.Array.IndexOf(WpfShellRibbonKeys.GroupOrder, extra.Key) >= 0)
                    continue;
                if (extra.Value.Items.Count <= 0)
                    continue;

                mainTab.Groups.Add(extra.Value);
            }

            // Every group except the first gets a leading separator, so three groups get false,
            // true, true.
            for (var i = 0; i < mainTab.Groups.Count; i++)
                mainTab.Groups[i].ShowLeadingSeparator = i > 0;

            ribbon.Tabs.Add(mainTab);
        }

        /// <summary>
        /// Populates a WPF RibbonViewModel with a single "Main" tab holding a flat group of all toolbar components.
        /// </summary>
        public static void Populate(this IComponentsForToolbarService service, RibbonViewModel ribbon,
            System.Windows.Input.ICommand openCommand)
        {
            var group = new RibbonGroupViewModel("Components");
            foreach (var info in service.Components)
            {
                // ToViewModel returns null for null entries, for entries not meant for the toolbar
                // and for popups, and it turns null keys into separators, so this flat group can
                // contain separators.
                var item = info.ToViewModel(openCommand);
                if (item != null)
                    group.Items.Add(item);
            }

            ribbon.Tabs.Add(new RibbonTabViewModel("Main") { Groups = { group } });
        }

        /// <summary>
        /// Returns null when the component is not meant for the toolbar, when no factory is
        /// registered for its key, or when the factory yields no content. The factory receives the
        /// view model before its Content is set.
        /// </summary>
        private static RibbonPopupButtonViewModel CreatePopupViewModel(ComponentInfo info,
            System.Collections.Generic.IReadOnlyDictionary<string, IRibbonPopupContentFactory> popupFactories)
        {
            if (!info.AddToToolBar)
                return null;
            if (!popupFactories.TryGetValue(info.Key, out var factory))
                return null;

            var vm = new RibbonPopupButtonViewModel
            {
                Caption = FlattenWpfRibbonCaption(info.Name),
                Glyph = LoadWpfGlyph(info, large: false),
                LargeGlyph = LoadWpfGlyph(info, large: true),
                CommandParameter = info.Key,
            };
            var content = factory.CreateContent(vm);
            if (content == null)
                return null;
            vm.Content = content;
            return vm;
        }

        /// <summary>
        /// A null key yields a separator and an entry without children yields a plain button.
        /// Children yield a split button whose drop-down items each send their own key to the open
        /// command.
        /// </summary>
        private static RibbonItemViewModel ToViewModel(this ComponentInfo info, System.Windows.Input.ICommand openCommand,
            string commandParameter = null)
        {
            if (info == null || !info.AddToToolBar)
                return null;

            if (info.Type == ComponentType.PopupControl)
                return null;

            if (info.Key == null)
                return new RibbonSeparatorViewModel();

            var icon = LoadWpfGlyph(info, large: false);
            var largeIcon = LoadWpfGlyph(info, large: true);
            // A non-blank commandParameter, such as a resolved key, replaces info.Key for the
            // plain button; a null or blank value falls back to info.Key.
            var dispatchKey = string.IsNullOrWhiteSpace(commandParameter) ? info.Key : commandParameter;

            if (info.Items == null || info.Items.Count == 0)
            {
                return new RibbonButtonViewModel
                {
                    Caption = FlattenWpfRibbonCaption(info.Name),
                    Glyph = icon,
                    LargeGlyph = largeIcon,
                    Command = openCommand,
                    CommandParameter = dispatchKey,
                };
            }

            // The split button always sends info.Key and ignores commandParameter.
            var split = new RibbonSplitButtonViewModel
            {
                Caption = FlattenWpfRibbonCaption(info.Name),
                Glyph = icon,
                LargeGlyph = largeIcon,
                Command = openCommand,
                CommandParameter = info.Key,
            };
            // Each child becomes a plain button without any AddToToolBar or null-key check.
            foreach (var child in info.Items)
            {
                split.DropDownItems.Add(new RibbonButtonViewModel
                {
                    Caption = FlattenWpfRibbonCaption(child.Name),
                    Glyph = LoadWpfGlyph(child, large: false),
                    LargeGlyph = LoadWpfGlyph(child, large: true),
                    Command = openCommand,
                    CommandParameter = child.Key,
                });
            }

            return split;
        }

        private static System.Windows.Media.ImageSource LoadWpfGlyph(ComponentInfo info, bool large)
        {
            // ComponentIcons is tried first, and ComponentImages is used only when it returns
            // null.
            var image = large ? ComponentIcons.LoadLarge(info) : ComponentIcons.LoadSmall(info);
            if (image != null)
                return image;

            return large ? ComponentImages.LoadLarge(info) : ComponentImages.LoadSmall(info);
        }

        private static bool HasToolbarKey(IComponentsForToolbarService service, string key)
        {
            // A linear, case-insensitive scan of all components. It runs inside the
            // PopulateWpfShell loop only when the first two keep conditions fail.
            foreach (var info in service.Components)
                if (info != null && string.Equals(info.Key, key, System.StringComparison.OrdinalIgnoreCase))
                    return true;
            return false;
        }

        private static string FlattenWpfRibbonCaption(string name)
        {
            if (string.IsNullOrEmpty(name))
                return string.Empty;

            // Line breaks and non-breaking spaces become plain spaces, so "Market\r\nClock"
            // becomes "Market Clock". CRLF is replaced first so it gives one space rather than
            // two.
            return name
                .Replace("\r\n", " ", System.StringComparison.Ordinal)
                .Replace('\n', ' ')
                .Replace('\r', ' ')
                .Replace('\u00A0', ' ');
        }
    }
}
