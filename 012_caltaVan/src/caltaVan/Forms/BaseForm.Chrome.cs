using System.Collections.Generic;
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
    /// own tools are the link-group picker (the letters of <see cref="ContextGroups"/>), shown when
    /// the window's toolbar buttons include <see cref="ToolbarButtons.LinkToGroup"/>, and the
    /// Settings button, shown for <see cref="ToolbarButtons.Settings"/>, which opens the window's
    /// settings (<see cref="OnShowWindowSettings"/>).
    /// </summary>
    public partial class BaseForm
    {
        private const string LinkGroupToolKey = "LinkToGroup";
        private const string SettingsToolKey = "WindowSettings";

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

        /// <summary>A tool of the window's toolbars was clicked; true when the window handled it.</summary>
        protected virtual bool DoToolbarToolClick(object sender, ToolClickEventArgs e) => false;

        /// <summary>Tools made by the Create*Tool helpers that <see cref="AddAllTools"/> has not added yet.</summary>
        private readonly List<ToolBase> _toolsToAdd = new();

        /// <summary>The window's toolbar of the key; a new one docked at the top when it has none.</summary>
        protected UltraToolbar GetToolbarByKey(string key)
        {
            var toolbar = ToolbarsManager.Toolbars[key];
            if (toolbar == null)
            {
                toolbar = new UltraToolbar(key) { Text = key, DockedPosition = DockedPosition.Top };
                ToolbarsManager.Toolbars.Add(toolbar);
            }
            return toolbar;
        }

        /// <summary>
        /// Adds the tools made since the last call to the window's toolbars manager and returns
        /// them, in the order they were made, for a toolbar or menu to show.
        /// </summary>
        protected ToolBase[] AddAllTools()
        {
            var tools = _toolsToAdd.ToArray();
            _toolsToAdd.Clear();
            foreach (var tool in tools)
            {
                if (!ToolbarsManager.Tools.Exists(tool.Key)) ToolbarsManager.Tools.Add(tool);
            }
            return tools;
        }

        protected ButtonTool CreateButtonTool(string key, string caption, object tag = null, bool isFirstInGroup = false,
            ToolDisplayStyle displayStyle = ToolDisplayStyle.Default, string toolTipText = null) =>
            PrepareTool(new ButtonTool(key), caption, tag, isFirstInGroup, displayStyle, toolTipText);

        protected PopupMenuTool CreatePopupMenuTool(string key, string caption, bool isFirstInGroup = false) =>
            PrepareTool(new PopupMenuTool(key), caption, null, isFirstInGroup, ToolDisplayStyle.Default, null);

        /// <summary>A button that stays pressed; the buttons of one option set (when given) are pressed one at a time.</summary>
        protected StateButtonTool CreateStateButtonTool(string key, string caption, object tag, string optionSetKey, bool isFirstInGroup, bool isChecked)
        {
            if (!string.IsNullOrEmpty(optionSetKey) && !ToolbarsManager.OptionSets.Exists(optionSetKey))
                ToolbarsManager.OptionSets.Add(new OptionSet(optionSetKey));

            var tool = PrepareTool(new StateButtonTool(key, string.IsNullOrEmpty(optionSetKey) ? null : optionSetKey), caption, tag, isFirstInGroup, ToolDisplayStyle.Default, null);
            tool.InitializeChecked(isChecked);
            return tool;
        }

        protected TextBoxTool CreateTextBoxTool(string key, string caption, object tag, bool isFirstInGroup, ToolDisplayStyle displayStyle, CharacterCasing characterCasing)
        {
            var tool = PrepareTool(new TextBoxTool(key), caption, tag, isFirstInGroup, displayStyle, null);
            tool.CharacterCasing = characterCasing;
            return tool;
        }

        private T PrepareTool<T>(T tool, string caption, object tag, bool isFirstInGroup, ToolDisplayStyle displayStyle, string toolTipText) where T : ToolBase
        {
            tool.SharedProps.Caption = caption;
            tool.SharedProps.Tag = tag;
            tool.SharedProps.DisplayStyle = displayStyle;
            tool.SharedProps.ToolTipText = toolTipText ?? caption;
            tool.InstanceProps.IsFirstInGroup = isFirstInGroup;
            tool.Tag = tag;
            _toolsToAdd.Add(tool);
            return tool;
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
            ultraToolbarsManager.ToolClick += OnChromeToolClick;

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
            var settingsTool = new ButtonTool(SettingsToolKey);
            settingsTool.SharedProps.Caption = "Settings";
            ultraToolbarsManager.Tools.Add(settingsTool);
            // Hidden until the window's toolbar buttons ask for the link group or the settings.
            _chromeToolbar = new UltraToolbar("Chrome") { DockedPosition = DockedPosition.Top, Visible = false };
            ultraToolbarsManager.Toolbars.Add(_chromeToolbar);
            _chromeToolbar.Tools.AddTool(LinkGroupToolKey);
            _chromeToolbar.Tools.AddTool(SettingsToolKey);
            Controls.Add(new UltraToolbarsDockArea { Dock = DockStyle.Top, DockedPosition = DockedPosition.Top, ToolbarsManager = ultraToolbarsManager });

            ((ISupportInitialize)ultraToolbarsManager).EndInit();
            BaseForm_Fill_Panel.ResumeLayout(false);
            ResumeLayout(false);

            // The window's tools are made once it is loaded, after its own constructor has run.
            Load += (_, _) => DoCreateAndInitializeToolsForToolbars();
        }

        partial void OnVisibleToolbarButtonsChanged()
        {
            var linkToGroup = VisibleToolbarButtons.HasFlag(ToolbarButtons.LinkToGroup);
            var settings = VisibleToolbarButtons.HasFlag(ToolbarButtons.Settings);
            _linkGroupTool.SharedProps.Visible = linkToGroup;
            ultraToolbarsManager.Tools[SettingsToolKey].SharedProps.Visible = settings;
            _chromeToolbar.Visible = linkToGroup || settings;
        }

        /// <summary>The chrome's Settings button opens the window's settings; other tools are the window's own.</summary>
        private void OnChromeToolClick(object sender, ToolClickEventArgs e)
        {
            if (e.Tool.Key == SettingsToolKey) OnShowWindowSettings();
            else DoToolbarToolClick(sender, e);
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
