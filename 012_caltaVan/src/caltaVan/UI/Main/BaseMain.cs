using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using caltaVan.Context;
using caltaVan.Forms;
using caltaVan.SettingsUtilityTools;
using caltaVan.SettingsUtilityTools.Abstract;
using caltaVan.SettingsUtilityTools.Implementation;
using caltaVan.UI.Enums;

namespace caltaVan.UI.Main
{
    /// <summary>
    /// Base of the application's main window. It registers itself as
    /// <see cref="DataManager.DataManager.MainForm"/>, closes the splash screen once it is shown,
    /// carries the version tag in its title, asks before the application closes, and gathers the
    /// open windows' settings into layouts.
    /// </summary>
    public partial class BaseMain : Form, ISettingsManagerActions
    {
        /// <summary>Symbol that asks a watch list to list the open positions.</summary>
        public const string OpenPositions = "$OpenPositions";

        private readonly Form _splashScreen;
        private readonly Dictionary<string, long> _groupSymbolVersions = new(StringComparer.Ordinal);
        private string _title = string.Empty;
        private string _versionTag = string.Empty;

        /// <summary>For the designer.</summary>
        public BaseMain() : this(null)
        {
        }

        public BaseMain(Form splashScreen)
        {
            _splashScreen = splashScreen;
            DataManager.DataManager.MainForm = this;
            SettingsManager.Instance.Owner = this;
        }

        /// <summary>The layout writer; its windows' settings come from this window.</summary>
        [Browsable(false)]
        public SettingsManager SettingsManager => SettingsManager.Instance;

        /// <summary>The main window's own preferences, stored in a layout as its "MainForm" entry.</summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Settings MainSettings { get; set; } = new(FormTypeEnum.MainForm, false);

        /// <summary>
        /// The main window's settings (with the sound player's alarm volume, read back at the next
        /// start) followed by those of every open window that keeps settings, each window saving
        /// its current state first.
        /// </summary>
        public List<Settings> GetSettingsListFromChildren(LayoutVersion layoutVersion)
        {
            MainSettings.ApplyPreference(MainPreferencesEnum.MainAlarmVolume, ServicesUtils.ServiceForView<Sounds.ISoundPlayerProvider>().AlarmVolume);
            var result = new List<Settings> { MainSettings };
            foreach (var window in Application.OpenForms.Cast<Form>().Where(form => form != this && !form.IsDisposed).OfType<ISettings>())
            {
                if (window.SaveSettings() && window.CurrentSettings != null)
                {
                    result.Add(window.CurrentSettings);
                }
            }
            return result;
        }

        /// <summary>The on-demand windows opened from this window, for the layout.</summary>
        [Browsable(false)]
        public List<OnDemandLayoutForm> OnDemandLayoutForms { get; } = new();

        /// <summary>The open application windows with their kinds.</summary>
        public IEnumerable<(FormTypeEnum, BaseForm)> GetWindows() =>
            Application.OpenForms.OfType<BaseForm>().Where(form => !form.IsDisposed).Select(form => (form.FormType, form)).ToList();

        /// <summary>How many symbols the link group has been given so far.</summary>
        public long GetGroupSymbolVersion(string groupName) =>
            groupName != null && _groupSymbolVersions.TryGetValue(groupName, out var version) ? version : 0;

        /// <summary>
        /// A window of the link group took a symbol: every other window of the group is given it.
        /// Windows in no group ("x" or empty) link to nobody.
        /// </summary>
        public void OnSymbol(string symbol, string groupName, BaseForm sender, GroupSymbolChangeStatus status)
        {
            if (string.IsNullOrEmpty(symbol) || !ContextGroups.IsLinked(groupName ?? string.Empty)) return;

            var version = GetGroupSymbolVersion(groupName) + 1;
            _groupSymbolVersions[groupName] = version;

            foreach (var (_, window) in GetWindows())
            {
                if (ReferenceEquals(window, sender) || !string.Equals(window.GroupName, groupName, StringComparison.Ordinal)) continue;

                // A window taking the symbol may give the group a newer one; the rest then get that
                // one instead of this.
                if (GetGroupSymbolVersion(groupName) != version) return;

                window.DispatchedGroupSymbolVersion = version;
                window.OnSymbolChange(symbol, true, status);
            }
        }

        /// <summary>A window of the link group published a context: every other window of the group is given it.</summary>
        public void OnContext(IContext context, string groupName, BaseForm sender)
        {
            if (context == null || !ContextGroups.IsLinked(groupName ?? string.Empty)) return;

            if (context is ISymbolContext symbolContext && !string.IsNullOrEmpty(symbolContext.Symbol))
            {
                _groupSymbolVersions[groupName] = GetGroupSymbolVersion(groupName) + 1;
            }

            var version = GetGroupSymbolVersion(groupName);
            foreach (var (_, window) in GetWindows())
            {
                if (ReferenceEquals(window, sender) || !string.Equals(window.GroupName, groupName, StringComparison.Ordinal)) continue;

                window.DispatchedGroupSymbolVersion = version;
                _ = window.OnContext(context, true);
            }
        }

        /// <summary>
        /// A window picked a symbol and price for an order (e.g. a ladder row): the order windows of
        /// its link group are given them.
        /// </summary>
        public void DispatchSymbolPriceForSimpleOrder(ISymbolPriceContext context, BaseForm sender) =>
            OnContext(context, context?.LinkedGroupName, sender);

        /// <summary>Shows the user a system message (as the data client's own system messages are shown).</summary>
        public void SetCustomSystemMessage(string message) =>
            ServicesUtils.ServiceForView<RalvoLio.DataClient.Subscriptions.SubscriptionManager>().SetCustomSystemMessage(message);

        /// <summary>Writes the layout of all open windows to the file.</summary>
        public void SaveSettingsForAllWindowsToFile(string path, LayoutVersion layoutVersion)
        {
            SettingsManager.SaveToFile(path, GetSettingsListFromChildren(layoutVersion));
        }

        /// <summary>Tag shown after the title, e.g. the build's channel; empty for none.</summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string VersionTag
        {
            get => _versionTag;
            set
            {
                _versionTag = value ?? string.Empty;
                UpdateTitle();
            }
        }

        /// <summary>The title without the version tag.</summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string Title
        {
            get => _title;
            set
            {
                _title = value ?? string.Empty;
                UpdateTitle();
            }
        }

        /// <summary>Reloads the texts in the current language; overridden by the main window.</summary>
        public virtual void LoadResourceData()
        {
        }

        /// <summary>Puts the window back to its normal state and default size.</summary>
        public virtual void ResetToDefaultSize()
        {
            WindowState = FormWindowState.Normal;
            Size = DefaultSize;
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);

            if (_splashScreen is { IsDisposed: false })
            {
                _splashScreen.Close();
            }

            RegisterGlobalHotKeys();
        }

        /// <summary>
        /// The layout file the open windows are saved to when the application closes, in the user
        /// files folder where the chart's Reset Defaults saves it and the sound player reads it.
        /// </summary>
        public static string LayoutFilePath => System.IO.Path.Combine(BaseUtils.Global.ApplicationUserFiles, "layout.tlay");

        /// <summary>
        /// Before the application closes the layout is saved, skipped or (when the user's strategy
        /// says ask) the user is asked "Save Current Layout?"; Cancel keeps the application open.
        /// Closing from outside (<see cref="DataManager.DataManager.ShowApplicationClosingConfirmation"/>
        /// false) asks nothing; nor, as in the WPF shell, does a start that skipped the saved layout
        /// (Ctrl+Shift+D) or a close before the first logon (the saved layout not yet loaded), so
        /// that layout is not overwritten. The one answer is also the WPF shell's
        /// (<see cref="SavesLayoutAtClose"/>), which closes after this window.
        /// </summary>
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            if (!e.Cancel && DataManager.DataManager.ShowApplicationClosingConfirmation && _loggedOn && !_layoutSkipped)
            {
                var strategy = ApplicationUtils.GlobalConfiguration?.SaveLayoutStrategy ?? SaveLayoutStrategy.AskAlways;
                bool? save = strategy switch
                {
                    SaveLayoutStrategy.AutoSave => true,
                    SaveLayoutStrategy.DoNotSave => false,
                    _ => null,
                };

                save ??= AskSaveLayout();

                if (save is null)
                {
                    e.Cancel = true;
                }
                else if (save.Value)
                {
                    SavesLayoutAtClose = true;
                    SaveSettingsForAllWindowsToFile(LayoutFilePath, LayoutVersion.Current);
                }
            }

            if (!e.Cancel)
            {
                DataManager.DataManager.IsClosing = true;
            }

            base.OnFormClosing(e);
        }

        /// <summary>True when the application's close saves the layouts (the answer the WPF shell acts on as it closes after this window).</summary>
        [Browsable(false)]
        public bool SavesLayoutAtClose { get; private set; }

        /// <summary>"Save Current Layout?": true to save, false not to, null to keep the application open.</summary>
        // Kept apart, not inlined, so that a close that asks nothing loads no WPF type.
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private bool? AskSaveLayout()
        {
            var dialog = new CloseDialog();
            new System.Windows.Interop.WindowInteropHelper(dialog) { Owner = Handle };
            dialog.ShowDialog();
            return dialog.Result;
        }

        private void UpdateTitle()
        {
            Text = string.IsNullOrEmpty(_versionTag) ? _title : $"{_title} {_versionTag}";
        }
    }
}
