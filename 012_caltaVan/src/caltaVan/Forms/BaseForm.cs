using System;
using System.ComponentModel;
using System.Drawing;
using System.Threading.Tasks;
using System.Windows.Forms;
using caltaVan.Context;
using caltaVan.Core;
using caltaVan.SettingsUtilityTools;
using caltaVan.SettingsUtilityTools.Abstract;
using caltaVan.SettingsUtilityTools.Implementation;
using caltaVan.UI.Enums;
using caltaVan.UI.Main;

namespace caltaVan.Forms
{
    /// <summary>
    /// Base of the application's windows. A window has a kind (<see cref="FormType"/>), keeps its
    /// settings (place, size, visibility and its own preferences) for layouts, follows the symbol of
    /// the link group it is in, and repaints when the global options change.
    /// </summary>
    public partial class BaseForm : Form, ISettings, caltaVan.UI.IWithColoring
    {
        /// <summary>Keys of a window's place in <see cref="Settings.LayoutSettings"/>.</summary>
        public const string WindowLocationKey = "WindowLocation";
        public const string WindowSizeKey = "WindowSize";
        public const string WindowStateKey = "WindowState";
        public const string WindowVisibilityKey = "WindowVisibility";
        public const string SymbolKey = "Symbol";
        public const string GroupKey = "Group";

        private string _groupName = string.Empty;
        private bool _subscribedToGlobalOptions;

        /// <summary>The version of the group symbol this window is being given (see <see cref="BaseMain.OnSymbol"/>).</summary>
        internal long DispatchedGroupSymbolVersion;

        public BaseForm() : this(FormTypeEnum.None)
        {
        }

        public BaseForm(FormTypeEnum formType)
        {
            FormType = formType;
            CurrentSettings = new Settings(formType, false);
            InitializeChrome();

            if (!this.IsRunningInDesigner())
            {
                ApplicationUtils.GlobalOptionsUpdated += ApplicationUtilsOnGlobalOptionsUpdated;
                _subscribedToGlobalOptions = true;
            }
        }

        public FormTypeEnum FormType { get; }

        /// <summary>The main window this window was opened from.</summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public BaseMain MyParentForm { get; set; }

        /// <summary>True when the window was made while a saved layout was restored.</summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool LoadedFromLayout { get; set; }

        /// <summary>True for a window of which only one copy is kept open.</summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool Singleton { get; set; }

        /// <summary>True while saved settings are being applied.</summary>
        [Browsable(false)]
        public bool IsApplyingSettings { get; private set; }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual string CurrentSymbol { get; set; }

        /// <summary>
        /// Link group letter; windows of the same linked group follow each other's symbol. Empty or
        /// "x" is no group.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string GroupName
        {
            get => _groupName;
            set
            {
                var name = value ?? string.Empty;
                if (string.Equals(_groupName, name, StringComparison.Ordinal)) return;
                _groupName = name;
                ShowLinkGroup();
                OnGroupNameChanged(name);
            }
        }

        /// <summary>
        /// Puts the window into the link group and gives it the symbol, e.g. a window opened in
        /// place of another takes over its group and symbol.
        /// </summary>
        public void SetLinkedGroup(string groupName, string symbol)
        {
            GroupName = ContextGroups.Normalize(groupName);
            if (!string.IsNullOrEmpty(symbol) && symbol != CurrentSymbol) OnSymbolChange(symbol);
        }

        /// <summary>Size the window opens with.</summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public Size WindowSize { get; set; }

        /// <summary>Place the window opens at.</summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public Point WindowLocation { get; set; }

        /// <summary>The title bar buttons the window shows.</summary>
        [Browsable(false)]
        public ToolbarButtons VisibleToolbarButtons { get; private set; } = ToolbarButtons.Minimize | ToolbarButtons.Maximize | ToolbarButtons.LinkToGroup;

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Settings CurrentSettings { get; set; }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Settings DefaultSettings { get; protected set; }

        /// <summary>Whether the title bar takes the active-window style while the window is active.</summary>
        protected virtual bool StyleActiveWindowTitle => true;

        public void SetVisibleToolbarButtons(ToolbarButtons toolbarButtons)
        {
            VisibleToolbarButtons = toolbarButtons;
            OnVisibleToolbarButtonsChanged();
        }

        partial void OnVisibleToolbarButtonsChanged();

        /// <summary>Builds the chrome the windows share (BaseForm.Chrome.cs).</summary>
        partial void InitializeChrome();

        partial void DisposeChrome();

        /// <summary>Sets the size of the window's client area and takes it as the size it opens with.</summary>
        public void SetZPFormSize(Size size)
        {
            ClientSize = size;
            WindowSize = Size;
        }

        public void ForceBringToFront() => FormUtils.ForceBringToFront(this);

        /// <summary>
        /// Records in the window's layout settings that it is open and shown, for a window opened
        /// outside the component registry, so a layout restore creates it again.
        /// </summary>
        protected void MarkLayoutOpenVisible() => CurrentSettings?.LayoutSettings.AddOrUpdate(WindowVisibilityKey, true);

        /// <summary>Name of the window in menus and lists.</summary>
        public virtual string GetWindowName() => Text;

        /// <summary>Opens the window's own settings; windows with settings override it.</summary>
        public virtual void OnShowWindowSettings()
        {
        }

        /// <summary>Runs after the window's controls took the current colors.</summary>
        public virtual void OnAfterSetColorsOnControls()
        {
        }

        /// <summary>Runs when the global options changed.</summary>
        protected virtual void OnGlobalOptionsUpdated()
        {
        }

        public virtual void OnGroupNameChanged(string newGroupName)
        {
        }

        /// <summary>
        /// The window is given a symbol, by the user or (<paramref name="causedByGroupChange"/>)
        /// from its link group. Returns whether it took it and which charts it asks for.
        /// </summary>
        public virtual (bool, GroupSymbolChangeStatus) OnSymbolChange(string newSymbol, bool causedByGroupChange = false, GroupSymbolChangeStatus status = GroupSymbolChangeStatus.NoChartsRequested)
        {
            CurrentSymbol = newSymbol;
            return (true, status);
        }

        /// <summary>The window is given a context from its link group; a symbol context is taken as a symbol.</summary>
        public virtual Task OnContext(IContext context, bool causedByGroupChange = true)
        {
            if (context is ISymbolContext symbolContext && !string.IsNullOrEmpty(symbolContext.Symbol))
            {
                OnSymbolChange(symbolContext.Symbol, causedByGroupChange);
            }
            return Task.CompletedTask;
        }

        /// <summary>Takes the symbol and passes it to the other windows of the link group.</summary>
        protected void TriggerOnSymbol(string symbol, GroupSymbolChangeStatus status)
        {
            CurrentSymbol = symbol;
            MainWindow?.OnSymbol(symbol, GroupName, this, status);
        }

        /// <summary>Passes the context to the other windows of the link group.</summary>
        protected void TriggerContext(IContext context)
        {
            MainWindow?.OnContext(context, GroupName, this);
        }

        /// <summary>The version of the group symbol this window was last given.</summary>
        protected long CaptureGroupSymbolVersion() => DispatchedGroupSymbolVersion;

        /// <summary>True when the group got a newer symbol than the one of <paramref name="version"/>.</summary>
        protected bool IsGroupSymbolStale(long version) =>
            MainWindow is { } main && main.GetGroupSymbolVersion(GroupName) != version;

        private BaseMain MainWindow => MyParentForm ?? DataManager.DataManager.MainForm;

        public bool ApplySettings() => CurrentSettings != null && ApplySettingsInternal(CurrentSettings);

        public bool ApplyDefaultSettings() => DefaultSettings != null && ApplySettingsInternal(DefaultSettings);

        public bool SaveSettings()
        {
            CurrentSettings ??= new Settings(FormType, false);
            return SaveSettings(CurrentSettings);
        }

        public bool SaveDefaultSettings()
        {
            DefaultSettings = new Settings(FormType, true);
            return SaveSettings(DefaultSettings);
        }

        /// <summary>Writes the window's place, symbol, group and own preferences into <paramref name="settings"/>.</summary>
        public virtual bool SaveSettings(Settings settings)
        {
            if (settings == null) return false;

            var bounds = WindowState == FormWindowState.Normal ? Bounds : RestoreBounds;
            settings.LayoutSettings.AddOrUpdate(WindowLocationKey, bounds.Location);
            settings.LayoutSettings.AddOrUpdate(WindowSizeKey, bounds.Size);
            settings.LayoutSettings.AddOrUpdate(WindowStateKey, WindowState);
            settings.LayoutSettings.AddOrUpdate(WindowVisibilityKey, Visible);
            settings.PreferencesSettings.AddOrUpdate(SymbolKey, CurrentSymbol ?? string.Empty);
            settings.PreferencesSettings.AddOrUpdate(GroupKey, GroupName);

            return DoSavePreferencesSettings(settings);
        }

        /// <summary>Puts the window where the settings say and hands them its own preferences.</summary>
        protected virtual bool ApplySettingsInternal(Settings settings)
        {
            if (settings == null) return false;

            IsApplyingSettings = true;
            try
            {
                if (settings.LayoutSettings.Get(WindowSizeKey) is Size size && size.Width > 0 && size.Height > 0)
                {
                    Size = size;
                }
                if (settings.LayoutSettings.Get(WindowLocationKey) is Point location)
                {
                    StartPosition = FormStartPosition.Manual;
                    Location = location;
                }
                if (settings.LayoutSettings.Get(WindowStateKey) is FormWindowState state)
                {
                    WindowState = state;
                }
                settings.HandlePreference<string>(GroupKey, group => GroupName = group);
                settings.HandlePreference<string>(SymbolKey, symbol =>
                {
                    if (!string.IsNullOrEmpty(symbol)) CurrentSymbol = symbol;
                });

                var applied = DoApplyPreferencesSettings(settings);
                CurrentSettings = settings;
                OnAfterApplyingSettings();
                return applied;
            }
            finally
            {
                IsApplyingSettings = false;
            }
        }

        /// <summary>Applies the window's own preferences; windows with preferences override it.</summary>
        protected virtual bool DoApplyPreferencesSettings(Settings settings) => true;

        /// <summary>Stores the window's own preferences; windows with preferences override it.</summary>
        protected virtual bool DoSavePreferencesSettings(Settings settings) => true;

        /// <summary>Runs once saved settings have been applied.</summary>
        protected virtual void OnAfterApplyingSettings()
        {
        }

        protected override void OnLoad(EventArgs e)
        {
            if (!LoadedFromLayout && !this.IsRunningInDesigner())
            {
                if (WindowSize.Width > 0 && WindowSize.Height > 0) Size = WindowSize;
                if (WindowLocation != Point.Empty && TopLevel && MdiParent == null && StartPosition == FormStartPosition.Manual) Location = WindowLocation;
            }
            base.OnLoad(e);
            // Once the window's Load handlers have made its controls and tools; the second copy's
            // already-running question is shown before the start makes the services.
            if (!this.IsRunningInDesigner() && RalvoLio.DataClient.ServicesProvider.Services != null) RegisterColoring();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && _subscribedToGlobalOptions)
            {
                ApplicationUtils.GlobalOptionsUpdated -= ApplicationUtilsOnGlobalOptionsUpdated;
                _subscribedToGlobalOptions = false;
                Coloring.Unregister(this);
            }
            if (disposing)
            {
                DisposeChrome();
            }
            base.Dispose(disposing);
        }

        private void ApplicationUtilsOnGlobalOptionsUpdated(object sender, EventArgs e)
        {
            if (IsDisposed) return;
            this.RunOnUiThread(OnGlobalOptionsUpdated);
        }
    }
}
