using System.ComponentModel;
using System.Windows.Forms;
using caltaVan.Context;
using Infragistics.Win;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinToolbars;

namespace caltaVan.Forms
{
    /// <summary>
    /// The window chrome every window shares: a panel filling the window that the window's own
    /// controls go into, and the toolbars manager of its title bar tools, docked at its top. Its
    /// own tool is the link-group picker (the letters of <see cref="ContextGroups"/>), shown when
    /// the window's toolbar buttons include <see cref="ToolbarButtons.LinkToGroup"/>.
    /// </summary>
    public partial class BaseForm
    {
        private const string LinkGroupToolKey = "LinkToGroup";

        private IContainer _chromeComponents;
        private UltraToolbar _chromeToolbar;
        private ComboBoxTool _linkGroupTool;

        /// <summary>Fills the window; windows put their controls into its client area.</summary>
        protected UltraPanel BaseForm_Fill_Panel;

        protected UltraToolbarsManager ultraToolbarsManager;

        /// <summary>The toolbars manager of the window's tools; null for windows without tools.</summary>
        public virtual UltraToolbarsManager ToolbarsManager => ultraToolbarsManager;

        /// <summary>Adds the window's own tools to the toolbars; windows with tools override it.</summary>
        protected virtual void DoCreateAndInitializeToolsForToolbars()
        {
        }

        partial void InitializeChrome()
        {
            _chromeComponents = new Container();
            BaseForm_Fill_Panel = new UltraPanel();
            ultraToolbarsManager = new UltraToolbarsManager(_chromeComponents);
            ((ISupportInitialize)ultraToolbarsManager).BeginInit();
            BaseForm_Fill_Panel.SuspendLayout();
            SuspendLayout();

            ultraToolbarsManager.DockWithinContainer = this;

            BaseForm_Fill_Panel.Dock = DockStyle.Fill;
            BaseForm_Fill_Panel.Name = nameof(BaseForm_Fill_Panel);
            Controls.Add(BaseForm_Fill_Panel);

            _linkGroupTool = new ComboBoxTool(LinkGroupToolKey) { DropDownStyle = DropDownStyle.DropDownList };
            _linkGroupTool.SharedProps.ToolTipText = "Link group";
            foreach (var name in ContextGroups.Names)
            {
                _linkGroupTool.ValueList.ValueListItems.Add(name);
            }
            _linkGroupTool.Value = ContextGroups.Normalize(GroupName);
            _linkGroupTool.ToolValueChanged += (_, _) => OnLinkGroupPicked();
            ultraToolbarsManager.Tools.Add(_linkGroupTool);
            // Hidden until the window's toolbar buttons ask for the link group.
            _chromeToolbar = new UltraToolbar("Chrome") { DockedPosition = DockedPosition.Top, Visible = false };
            ultraToolbarsManager.Toolbars.Add(_chromeToolbar);
            _chromeToolbar.Tools.AddTool(LinkGroupToolKey);
            Controls.Add(new UltraToolbarsDockArea { Dock = DockStyle.Top, DockedPosition = DockedPosition.Top, ToolbarsManager = ultraToolbarsManager });

            ((ISupportInitialize)ultraToolbarsManager).EndInit();
            BaseForm_Fill_Panel.ResumeLayout(false);
            ResumeLayout(false);

            // The window's tools are made once it is loaded, after its own constructor has run.
            Load += (_, _) => DoCreateAndInitializeToolsForToolbars();
        }

        partial void OnVisibleToolbarButtonsChanged()
        {
            _chromeToolbar.Visible = VisibleToolbarButtons.HasFlag(ToolbarButtons.LinkToGroup);
        }

        /// <summary>The user picked a letter: the window joins that group ("x" is none).</summary>
        private void OnLinkGroupPicked()
        {
            var picked = _linkGroupTool.Value as string;
            if (picked != ContextGroups.Normalize(GroupName)) GroupName = picked;
        }

        /// <summary>The picker shows the window's group, however it was set.</summary>
        private void ShowLinkGroup()
        {
            if (_linkGroupTool != null) _linkGroupTool.Value = ContextGroups.Normalize(GroupName);
        }

        partial void DisposeChrome()
        {
            _chromeComponents?.Dispose();
            _chromeComponents = null;
        }
    }
}
