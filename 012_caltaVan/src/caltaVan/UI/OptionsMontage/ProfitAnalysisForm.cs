/*
 * Hosts the WPF profit/loss view inside a WinForms window and builds its view model from the
 * supplied order parameters when the form loads, not in the constructor. While the form is open,
 * the title is recomputed whenever the strategy, its meta data, the pair type or the legs change.
 * Key presses in the hosted view are translated to WinForms key codes and routed through the
 * form's hotkey processing. Chart filter toggles and the current page are written to the layout
 * settings under a shared key prefix and read back after load, with a second attempt at first
 * show. Disposing the form runs Cleanup, which releases the subscription, view, host and view
 * model in that order.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using System.Windows.Forms.Integration;
using System.Windows.Input;
using System.Windows.Markup;
using caltaVan.Binding;
using caltaVan.Controls;
using caltaVan.Core;
using caltaVan.Forms;
using caltaVan.SettingsUtilityTools;
using caltaVan.SettingsUtilityTools.Collection;
using caltaVan.SettingsUtilityTools.Implementation;
using caltaVan.UI.OptionMontage;
using RalvoLio.BaseClasses;
using RalvoLio.DataClient;
using RalvoLio.Models.Options;
using MsWinForms = System.Windows.Forms;
using MsWrappedWin = System.Windows;
using MsWrappedWinCtrls = System.Windows.Controls;
using WinToolbars = Infragistics.Win.UltraWinToolbars;

namespace caltaVan.UI.OptionsMontage
{
  /// <summary>
  /// Standalone Profit/Loss Analysis window with its own order parameters.
  /// </summary>
  public class ProfitAnalysisForm : OnDemandLayoutForm
  {
    private readonly OrderParametersViewModel _orderParametersViewModel;
    private ProfitAnalysisViewModel _viewModel;
    private ProfitAnalysisView _view;
    private ElementHost _elementHost;
    private IDisposable _titleSubscription;
    /// <summary>
    /// Set once filters have been read from settings, so the first-show handler does not apply them
    /// a second time.
    /// </summary>
    private bool _filtersAppliedFromSettings;
    private IContainer components;
    private MsWinForms.Panel _contentPanel;

    public bool UseOptionChainChrome { get; set; }

    public ProfitAnalysisViewModel ViewModel => _viewModel;

    public ProfitAnalysisForm(OrderParametersViewModel orderParametersViewModel)
      : base(caltaVan.SettingsUtilityTools.FormTypeEnum.ProfitAnalysis)
    {
      _orderParametersViewModel = orderParametersViewModel
        ?? throw new ArgumentNullException(nameof(orderParametersViewModel));

      InitializeComponent();

      UsesLegacySymbolContext = false;
      UseSymbolKeyPressProcessor = true;

      // Cleanup runs from the Disposed event; the Dispose override below releases only the
      // designer components.
      Disposed += (_, _) => Cleanup();
      // OnFirstShown detaches itself, so it runs on the first Shown only.
      Shown += OnFirstShown;
    }

    protected override void OnLoad(EventArgs e)
    {
      base.OnLoad(e);

      // In the designer no view or view model is created, so every later member must tolerate
      // these fields being null.
      if (this.IsRunningInDesigner())
        return;

      // Host profit analysis WPF view inside the standalone form.
      _view = new ProfitAnalysisView { Focusable = true };
      _viewModel = new ProfitAnalysisViewModel(
        _orderParametersViewModel, new DispatcherScheduler(ServicesUtils.ServiceForView<System.Windows.Threading.Dispatcher>()));
      // DataContext is assigned before the view is placed in the host, so the view hands its chart
      // to the view model from its Loaded handler rather than its DataContext handler.
      _view.DataContext = _viewModel;

      _elementHost = CreateHost(_view);
      _contentPanel.Controls.Add(_elementHost);
      // Both preview handlers are removed again in Cleanup.
      _view.PreviewKeyDown += OnViewPreviewKeyDown;
      _view.PreviewKeyUp += OnViewPreviewKeyUp;
      _view.Focus();
      _view.BringIntoView();

      // Set title.
      UpdateTitle();

      // Update the WindowTitle whenever the strategy, meta data, or pair legs change.
      var strategyChanged = _orderParametersViewModel.ObservePropertyChanged()
        .Where(d => d.EventArgs.PropertyName == nameof(OrderParametersViewModel.Strategy)
                 || d.EventArgs.PropertyName == nameof(OrderParametersViewModel.OptionsMetaData)
                 || d.EventArgs.PropertyName == nameof(OrderParametersViewModel.PairType))
        .Select(_ => Unit.Default);
      var legsChanged = _orderParametersViewModel.Legs.ChangeNotifications
        .Select(_ => Unit.Default);
      // Merging both sources into one subscription means a single Dispose in Cleanup stops all
      // title updates; each notification recomputes the whole title.
      _titleSubscription = strategyChanged.Merge(legsChanged)
        .Subscribe(_ => UpdateTitle());

      // If the settings hold none of the checked keys, nothing is set here and OnFirstShown tries
      // again.
      ApplyProfitAnalysisFiltersFromSettings(CurrentSettings);

      ApplyOptionChainChromeIfNeeded();
      // Chrome is applied now and again from the message queue, once the current load work has
      // finished.
      BeginInvoke(new Action(ApplyOptionChainChromeIfNeeded));
    }

    public override void OnAfterSetColorsOnControls()
    {
      base.OnAfterSetColorsOnControls();
      // Runs after every base color pass, so the chrome is reapplied whenever colors are set.
      ApplyOptionChainChromeIfNeeded();
    }

    private void ApplyOptionChainChromeIfNeeded()
    {
      if (!UseOptionChainChrome)
        return;

      OptionChainHostedWindowChrome.Apply(this, _contentPanel, _elementHost, _view,
        ToolbarsManager, BaseForm_Fill_Panel);
    }

    private void OnFirstShown(object sender, EventArgs e)
    {
      Shown -= OnFirstShown;
      // Retries only when the view model exists and OnLoad found no saved filters.
      if (_viewModel != null && !_filtersAppliedFromSettings)
        ApplyProfitAnalysisFiltersFromSettings(CurrentSettings);
    }

    protected override void OnActivated(EventArgs e)
    {
      base.OnActivated(e);
      // Null before load and after Cleanup; otherwise keyboard focus returns to the hosted WPF
      // view on each activation.
      _view?.Focus();
    }

    private const string ProfitAnalysisFiltersLayoutKeyPrefix = "ProfitAnalysis.Filter.";

    public override bool SaveSettings(Settings settings)
    {
      // Nothing of this form is written if the base save fails.
      if (!base.SaveSettings(settings))
        return false;

      // An empty string is stored when no meta data is present, so this key is always written.
      var symbol = _orderParametersViewModel?.OptionsMetaData?.Root ?? string.Empty;
      settings.LayoutSettings.AddOrUpdate("OptionSymbol", symbol);

      // When false, nothing is written, so any existing OptionHost value is left in place.
      if (UseOptionChainChrome)
        settings.LayoutSettings.AddOrUpdate("OptionHost", "OptionChain");

      if (_viewModel != null)
        SaveProfitAnalysisFiltersToSettings(settings, _viewModel);

      return true;
    }

    /// <summary>
    /// Stores raw bool and int values under prefixed keys that
    /// ApplyProfitAnalysisFiltersFromSettings reads back by the same names.
    /// </summary>
    private static void SaveProfitAnalysisFiltersToSettings(Settings settings, ProfitAnalysisViewModel vm)
    {
      var layout = settings.LayoutSettings;
      layout.AddOrUpdate(ProfitAnalysisFiltersLayoutKeyPrefix + "ShowCybeVioSync", vm.ShowCybeVioSync);
      layout.AddOrUpdate(ProfitAnalysisFiltersLayoutKeyPrefix + "ShowTodayCurve", vm.ShowTodayCurve);
      layout.AddOrUpdate(ProfitAnalysisFiltersLayoutKeyPrefix + "ShowT25Curve", vm.ShowT25Curve);
      layout.AddOrUpdate(ProfitAnalysisFiltersLayoutKeyPrefix + "ShowT50Curve", vm.ShowT50Curve);
      layout.AddOrUpdate(ProfitAnalysisFiltersLayoutKeyPrefix + "ShowT75Curve", vm.ShowT75Curve);
      layout.AddOrUpdate(ProfitAnalysisFiltersLayoutKeyPrefix + "ShowExpirationCurve", vm.ShowExpirationCurve);
      layout.AddOrUpdate(ProfitAnalysisFiltersLayoutKeyPrefix + "IsStrategyExplanationVisible",
        vm.IsStrategyExplanationVisible);
      layout.AddOrUpdate(ProfitAnalysisFiltersLayoutKeyPrefix + "CurrentPage", vm.CurrentPage);
    }

    private void ApplyProfitAnalysisFiltersFromSettings(Settings settings)
    {
      if (settings?.LayoutSettings == null || _viewModel == null)
        return;

      const string prefix = ProfitAnalysisFiltersLayoutKeyPrefix;
      var layout = settings.LayoutSettings;
      // Saved filters are recognised by any one of these three keys; without one, the view model
      // keeps its own defaults and the flag stays false.
      if (layout.Get(prefix + "ShowColorLine") == null
          && layout.Get(prefix + "ShowCybeVioSync") == null
          && layout.Get(prefix + "ShowTodayCurve") == null)
      {
        return;
      }

      _filtersAppliedFromSettings = true;
      ApplyBool(layout, "ShowCybeVioSync", v => _viewModel.ShowCybeVioSync = v);
      ApplyBool(layout, "ShowTodayCurve", v => _viewModel.ShowTodayCurve = v);
      ApplyBool(layout, "ShowT25Curve", v => _viewModel.ShowT25Curve = v);
      ApplyBool(layout, "ShowT50Curve", v => _viewModel.ShowT50Curve = v);
      ApplyBool(layout, "ShowT75Curve", v => _viewModel.ShowT75Curve = v);
      ApplyBool(layout, "ShowExpirationCurve", v => _viewModel.ShowExpirationCurve = v);
      ApplyBool(layout, "IsStrategyExplanationVisible", v => _viewModel.IsStrategyExplanationVisible = v);

      // The page is accepted as an int, a long, or any value whose text parses as an int: a long 3
      // or the string "3" both set page 3, and anything else leaves the page unchanged.
      var page = layout.Get(prefix + "CurrentPage");
      if (page is int pageInt)
        _viewModel.CurrentPage = pageInt;
      else if (page is long pageLong)
        _viewModel.CurrentPage = (int)pageLong;
      else if (page != null && int.TryParse(page.ToString(), out var pageParsed))
        _viewModel.CurrentPage = pageParsed;
    }

    /// <summary>
    /// Only a boxed bool calls the setter; a missing key or a value stored as text such as "True"
    /// leaves the property as it is.
    /// </summary>
    private static void ApplyBool(CustomHashtable layout, string propertyName, Action<bool> setter)
    {
      var key = ProfitAnalysisFiltersLayoutKeyPrefix + propertyName;
      if (layout.Get(key) is bool b)
        setter(b);
    }

    /// <summary>
    /// Clearing DataContext makes the view detach its own view-model handlers before the view model
    /// is disposed last.
    /// </summary>
    private void Cleanup()
    {
      _titleSubscription?.Dispose();
      _titleSubscription = null;

      if (_view != null)
      {
        _view.PreviewKeyDown -= OnViewPreviewKeyDown;
        _view.PreviewKeyUp -= OnViewPreviewKeyUp;
        _view.DataContext = null;
        _view = null;
      }

      if (_elementHost != null)
      {
        // Every ElementHost in the panel is removed, not only the current one, before this host is
        // disposed.
        foreach (var oldHost in _contentPanel.Controls.OfType<ElementHost>().ToArray())
          _contentPanel.Controls.Remove(oldHost);

        _elementHost.Dispose();
        _elementHost = null;
      }

      _viewModel?.Dispose();
      _viewModel = null;
    }

    private async void OnViewPreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
    {
      var key = new MsWinForms.KeyEventArgs(ToWinFormsKeys(e));
      // Alt+Space is rebuilt from the key code plus Alt alone, dropping other modifiers:
      // Ctrl+Alt+Space is passed on as Alt+Space.
      if (key.Alt && key.KeyCode == MsWinForms.Keys.Space)
        key = new MsWinForms.KeyEventArgs(key.KeyCode | MsWinForms.Keys.Alt);

      if (await ProcessIfHotKey(key))
        e.Handled = true;
    }

    private void OnViewPreviewKeyUp(object sender, System.Windows.Input.KeyEventArgs e)
    {
      // Every key-up is forwarded to the form and marked handled, so the tunnelling event stops
      // here.
      var keyData = ToWinFormsKeys(e);
      ForwardKeyUpFromHostedControl(keyData);
      e.Handled = true;
    }

    private static MsWinForms.Keys ToWinFormsKeys(System.Windows.Input.KeyEventArgs e)
    {
      // While Alt is held, WPF reports Key.System and puts the real key in SystemKey, so that
      // value is used instead. Modifiers come from the current keyboard state; for example,
      // Ctrl+Shift+F yields Keys.F | Control | Shift.
      var keyCode = (MsWinForms.Keys)System.Windows.Input.KeyInterop.VirtualKeyFromKey(
        e.SystemKey != System.Windows.Input.Key.None ? e.SystemKey : e.Key);
      var modifiers = System.Windows.Input.Keyboard.Modifiers;
      if (modifiers.HasFlag(System.Windows.Input.ModifierKeys.Alt))
        keyCode |= MsWinForms.Keys.Alt;
      if (modifiers.HasFlag(System.Windows.Input.ModifierKeys.Control))
        keyCode |= MsWinForms.Keys.Control;
      if (modifiers.HasFlag(System.Windows.Input.ModifierKeys.Shift))
        keyCode |= MsWinForms.Keys.Shift;
      return keyCode;
    }

    private void UpdateTitle()
    {
      Text = OrderParametersViewModel.GetProfitAnalysisWindowTitle(_orderParametersViewModel);
    }

    protected override void Dispose(bool disposing)
    {
      // The view, host and view model are not released here; Cleanup handles them through the
      // Disposed event.
      if (disposing)
        components?.Dispose();

      base.Dispose(disposing);
    }

    /// <summary>
    /// The content panel fills the base fill panel and receives the ElementHost in OnLoad; toolbars
    /// may dock only at the top and cannot float or be customized.
    /// </summary>
    private void InitializeComponent()
    {
      _contentPanel = new MsWinForms.Panel();
      BaseForm_Fill_Panel.ClientArea.SuspendLayout();
      BaseForm_Fill_Panel.SuspendLayout();
      ((ISupportInitialize)ultraToolbarsManager).BeginInit();
      SuspendLayout();

      // BaseForm_Fill_Panel
      BaseForm_Fill_Panel.ClientArea.Controls.Add(_contentPanel);
      BaseForm_Fill_Panel.Size = new Size(900, 699);

      // ultraToolbarsManager
      ultraToolbarsManager.MenuSettings.ForceSerialization = true;
      ultraToolbarsManager.ToolbarSettings.AllowCustomize = Infragistics.Win.DefaultableBoolean.False;
      ultraToolbarsManager.ToolbarSettings.AllowDockBottom = Infragistics.Win.DefaultableBoolean.False;
      ultraToolbarsManager.ToolbarSettings.AllowDockLeft = Infragistics.Win.DefaultableBoolean.False;
      ultraToolbarsManager.ToolbarSettings.AllowDockRight = Infragistics.Win.DefaultableBoolean.False;
      ultraToolbarsManager.ToolbarSettings.AllowDockTop = Infragistics.Win.DefaultableBoolean.True;
      ultraToolbarsManager.ToolbarSettings.AllowFloating = Infragistics.Win.DefaultableBoolean.False;

      // _contentPanel
      _contentPanel.Dock = MsWinForms.DockStyle.Fill;
      _contentPanel.Location = new Point(0, 0);
      _contentPanel.Name = "_contentPanel";
      _contentPanel.Size = new Size(900, 699);
      _contentPanel.TabIndex = 0;

      // ProfitAnalysisForm
      AutoScaleDimensions = new SizeF(7F, 15F);
      AutoScaleMode = MsWinForms.AutoScaleMode.Font;
      ClientSize = new Size(916, 739);
      Name = "ProfitAnalysisForm";
      Text = "Risk Profile Analysis";
      WindowLocation = new Point(20, 20);
      WindowSize = new Size(916, 739);
      BaseForm_Fill_Panel.ClientArea.ResumeLayout(false);
      BaseForm_Fill_Panel.ClientArea.PerformLayout();
      BaseForm_Fill_Panel.ResumeLayout(false);
      ((ISupportInitialize)ultraToolbarsManager).EndInit();
      ResumeLayout(false);
    }
  }
}
