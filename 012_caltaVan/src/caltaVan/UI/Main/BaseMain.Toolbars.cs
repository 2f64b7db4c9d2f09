using System.Linq;
using Infragistics.Win.UltraWinToolbars;
using caltaVan.Components;
using caltaVan.Components.Extensions;
using caltaVan.Forms;
using caltaVan.UI.Connection;
using caltaVan.ViewModels;
using caltaVan.ViewModels.Ribbon;
using Microsoft.Extensions.DependencyInjection;
using RalvoLio.DataClient;

namespace caltaVan.UI.Main
{
    public partial class BaseMain
    {
        /// <summary>
        /// The main window's toolbars manager, as BaseForm.ToolbarsManager is a window's; none
        /// unless the program's main form has one.
        /// </summary>
        public virtual UltraToolbarsManager ToolbarsManager => null;

        /// <summary>
        /// Fills the main toolbar from the toolbar entries (the list the WPF shell's ribbon shows
        /// too): a tool per entry on the toolbar, a drop-down for an entry with items, a new group
        /// after each separator, a drop-down control for a popup entry. A click opens the entry's window.
        /// The toolbar is led by the application menu: the entries marked AddToMenu, in their order,
        /// then System Information and Upload Log Files.
        /// </summary>
        protected void AddToolbarTools(UltraToolbarsManager manager, IComponentsForToolbarService components)
        {
            var toolbar = new UltraToolbar("Main") { Text = "Main", DockedPosition = DockedPosition.Top };
            manager.Toolbars.Add(toolbar);
            var menu = new PopupMenuTool("Application Menu");
            manager.Tools.AddRange([menu, new ButtonTool("System Information"), new ButtonTool("Upload Log Files")]);
            toolbar.Tools.AddTool(menu.Key);

            var firstInGroup = false;
            foreach (var info in components.Components)
            {
                if (info.Key == null)
                {
                    firstInGroup = true;
                    continue;
                }
                var tool = info.CreateTool(manager.Tools);
                if (tool == null) continue;
                if (tool is PopupControlContainerTool popupControl)
                    popupControl.Control = PopupContent(info);

                info.UpdateToolBarItem(toolbar.Tools.AddTool(info.Key), firstInGroup);
                firstInGroup = false;
            }
            foreach (var key in components.Components.Where(info => info.AddToMenu).Select(info => info.Key).Append("System Information").Append("Upload Log Files"))
                menu.Tools.AddTool(key);

            manager.ToolClick += OnToolbarToolClick;
        }

        /// <summary>
        /// The control a popup entry (Squawk) drops down, made by the entry's popup content factory,
        /// the one the WPF shell's ribbon takes it from; none when no factory makes one.
        /// </summary>
        private static System.Windows.Forms.Control PopupContent(ComponentInfo info)
        {
            var factory = ServicesProvider.Services?.GetServices<IRibbonPopupContentFactory>()
                .LastOrDefault(f => string.Equals(f.ComponentKey, info.Key, System.StringComparison.OrdinalIgnoreCase));
            return factory == null ? null : CreatePopupContent(factory, info);
        }

        private static System.Windows.Forms.Control CreatePopupContent(IRibbonPopupContentFactory factory, ComponentInfo info) =>
            factory.CreateContent(new RibbonPopupButtonViewModel { Caption = info.Name, CommandParameter = info.Key }) as System.Windows.Forms.Control;

        /// <summary>
        /// A toolbar tool was clicked: "Connection" shows the login window, "Windows" the list of
        /// open windows, "General Preferences" the preferences page, "System Information" and
        /// "Upload Log Files" (the application menu's) their dialogs; any other opens the window registered under its (legacy keys resolved) key.
        /// </summary>
        protected void OnToolbarToolClick(object sender, ToolClickEventArgs e)
        {
            switch (e.Tool.Key)
            {
                case "Connection":
                    ShowConnection();
                    break;
                case "Windows":
                    ShowOpenWindows();
                    break;
                case "General Preferences":
                    ShowGeneralPreferences();
                    break;
                case "System Information":
                    using (var systemInfo = new SystemInfoForm()) systemInfo.ShowDialog(this);
                    break;
                case "Upload Log Files":
                    using (var logUpload = new LogUploadForm()) logUpload.ShowDialog(this);
                    break;
                default:
                    OpenNewWindow(WpfShellRibbonKeys.Resolve(e.Tool.Key));
                    break;
            }
        }

        private static void ShowConnection() => ServicesUtils.ServiceForView<ConnectionWindowHost>().Show(null);

        /// <summary>The General Preferences page in a dialog; OK applies and saves its edits.</summary>
        private void ShowGeneralPreferences()
        {
            var page = new GeneralPreferences.GeneralPreferencesControl { Dock = System.Windows.Forms.DockStyle.Fill };
            var ok = new System.Windows.Forms.Button { Text = "OK", DialogResult = System.Windows.Forms.DialogResult.OK, Dock = System.Windows.Forms.DockStyle.Bottom };
            using var dialog = new System.Windows.Forms.Form { Text = "General Preferences", ClientSize = new System.Drawing.Size(page.Width, page.Height + ok.Height), AcceptButton = ok, StartPosition = System.Windows.Forms.FormStartPosition.CenterParent };
            dialog.Controls.Add(page);
            dialog.Controls.Add(ok);
            if (dialog.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
                page.Apply();
        }

        /// <summary>Lists the open windows in a dialog (its Close button and Esc end it); the one picked there is brought to the front.</summary>
        private void ShowOpenWindows() =>
            new WindowSelectionForm { Windows = GetWindows().Select(window => (window.Item2.GetWindowName(), window.Item2)).ToList() }.ShowDialog(this);
    }
}
