/*
 * Hosts the option chain WPF view inside a WinForms window and manages two companion native
 * windows, a profit analysis form and a strike sliders form, opened when the view model asks for
 * them. The view comes from CreateView and the view model from dependency injection. Once the WPF
 * host is initialized, SubscribeViewModel hooks the view model's open requests. Each request reads
 * the order parameters from the view model's order ticket, then creates or reuses the matching
 * child form, places it to the right of or below the chain, and brings it forward. FormClosed
 * handlers clear the tracked form so the next request builds a new one, and disposal unhooks the
 * view model and closes both forms.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Extensions.DependencyInjection;
using caltaVan.Context;
using caltaVan.Core;
using caltaVan.DataManager;
using caltaVan.Forms;
using caltaVan.SettingsUtilityTools;
using caltaVan.UI.Main;
using caltaVan.UI.OptionsMontage;
using WinForms = System.Windows.Forms;

namespace caltaVan.UI.OptionChain
{
    /// <summary>
    /// Option Chain component: WPF chain grid paired with the native Profit Analysis and Strike Sliders forms
    /// fed from the current order ticket.
    /// </summary>
    public class OptionChainWpfComponent : WpfComponent
    {
        public const string ComponentName      = "OptionChain";
        public const string ComponentLabel  = "Option Chain";
        public const string HostLayoutKey    = "OptionHost";

        /// <summary>
        /// Read from configuration once, when the type is first initialized, not on each access.
        /// </summary>
        public static bool IsEnabled = BaseUtils.ConfigUtils.GetConfigBoolean("Component.OptionChain.IsEnabled", false);

        /// <summary>
        /// Null until a form is opened or restored, and null again once its FormClosed handler
        /// runs; the open methods reuse a live instance instead of creating another.
        /// </summary>
        private ProfitAnalysisForm? _profitAnalysisForm;
        private StrikeSlidersForm? _strikeSlidersForm;
        /// <summary>
        /// Holds the exact instance whose events are hooked, so the same instance is unhooked even
        /// if ViewModel is later replaced.
        /// </summary>
        private OptionChainViewModel? _subscribedVm;

        public OptionChainWpfComponent()
            : base(ComponentLabel, FormTypeEnum.OptionChain, ToolbarButtons.Minimize | ToolbarButtons.Maximize | ToolbarButtons.LinkToGroup)
        {
            // The default 900x700 size matters later: a new profit analysis form takes this height
            // and a new strike sliders form takes this width.
            Size = new System.Drawing.Size(900, 700);
            UsesLegacySymbolContext = false;
            UseSymbolKeyPressProcessor = true;
            SymbolProcessorSuppressNumPad = true;
        }

        public override FrameworkElement CreateView(IServiceProvider services)
        {
            return new OptionChainView
            {
                Focusable = true
            };
        }

        public override CommunityToolkit.Mvvm.ComponentModel.ObservableObject CreateViewModel(IServiceProvider services)
        {
            return services.GetRequiredService<OptionChainViewModel>();
        }

        public override System.Threading.Tasks.Task OnContext(IContext context, bool causedByGroupChange = true)
        {
            if (ViewModel is not OptionChainViewModel vm)
            {
                return base.OnContext(context, causedByGroupChange);
            }

            // Position and leg contexts are tested before symbol context, so a context that
            // implements both kinds goes to ApplyPositionContextAsync; swapping the checks would
            // route it as a plain symbol.
            if (context is IPositionContext or IPositionLegContext)
            {
                return vm.ApplyPositionContextAsync(context);
            }

            if (context is ISymbolContext symbolContext)
            {
                return vm.ApplyContext(symbolContext);
            }

            return base.OnContext(context, causedByGroupChange);
        }

        protected override void OnWpfViewHostInitialized()
        {
            base.OnWpfViewHostInitialized();
            // Runs after base initialization so the subscription sees the ViewModel the base has
            // set up; if it is not an OptionChainViewModel, nothing is hooked.
            SubscribeViewModel();
        }

        protected override void OnDisposed()
        {
            UnsubscribeViewModel();
            // FormClosed is unhooked before Close so the closed handler does not run during
            // disposal; the fields are cleared directly below instead.
            if (_profitAnalysisForm is { IsDisposed: false } analysisForm)
            {
                analysisForm.FormClosed -= OnProfitAnalysisFormClosed;
                analysisForm.Close();
            }

            if (_strikeSlidersForm is { IsDisposed: false } slidersForm)
            {
                slidersForm.FormClosed -= OnStrikeSlidersFormClosed;
                slidersForm.Close();
            }

            _profitAnalysisForm = null;
            _strikeSlidersForm = null;
            base.OnDisposed();
        }

        /// <summary>
        /// Returns null when ViewModel is not an OptionChainViewModel; both open methods stop early
        /// on null.
        /// </summary>
        public OrderParametersViewModel? GetOrderParametersViewModel() =>
            (ViewModel as OptionChainViewModel)?.OrderTicket.Order;

        /// <summary>
        /// Adopts an externally created profit analysis form as the tracked one. A different live
        /// form tracked before is only unhooked, not closed. Removing the handler before adding it
        /// keeps one subscription when the same form is passed twice, and passing null clears
        /// tracking.
        /// </summary>
        public void SetRestoredProfitAnalysisForm(ProfitAnalysisForm form)
        {
            if (_profitAnalysisForm is { IsDisposed: false } existing && !ReferenceEquals(existing, form))
            {
                existing.FormClosed -= OnProfitAnalysisFormClosed;
            }

            _profitAnalysisForm = form;
            if (form != null)
            {
                form.FormClosed -= OnProfitAnalysisFormClosed;
                form.FormClosed += OnProfitAnalysisFormClosed;
            }
        }

        /// <summary>
        /// Same adoption pattern as SetRestoredProfitAnalysisForm, applied to the strike sliders
        /// form.
        /// </summary>
        public void SetRestoredStrikeSlidersForm(StrikeSlidersForm form)
        {
            if (_strikeSlidersForm is { IsDisposed: false } existing && !ReferenceEquals(existing, form))
            {
                existing.FormClosed -= OnStrikeSlidersFormClosed;
            }

            _strikeSlidersForm = form;
            if (form != null)
            {
                form.FormClosed -= OnStrikeSlidersFormClosed;
                form.FormClosed += OnStrikeSlidersFormClosed;
            }
        }

        private void SubscribeViewModel()
        {
            // Unhooking first means repeated initialization never leaves duplicate handlers, or
            // handlers on an earlier view model.
            UnsubscribeViewModel();

            if (ViewModel is not OptionChainViewModel vm)
            {
                return;
            }

            _subscribedVm = vm;
            vm.RequestOpenProfitAnalysis += OnRequestOpenProfitAnalysis;
            vm.RequestOpenStrikeSliders += OnRequestOpenStrikeSliders;
        }

        private void UnsubscribeViewModel()
        {
            if (_subscribedVm == null)
            {
                return;
            }

            _subscribedVm.RequestOpenProfitAnalysis -= OnRequestOpenProfitAnalysis;
            _subscribedVm.RequestOpenStrikeSliders -= OnRequestOpenStrikeSliders;
            _subscribedVm = null;
        }

        private void OnRequestOpenProfitAnalysis(object? sender, EventArgs e) => OpenProfitAnalysisForm();

        private void OnRequestOpenStrikeSliders(object? sender, EventArgs e) => OpenStrikeSlidersForm();

        /// <summary>
        /// Opens beside the chain's right edge, at a fixed width of 600 and the chain's height.
        /// Example: a chain at screen (100,50) sized 900x700 gives a form at (1000,50) sized
        /// 600x700. A reused form is resized, but is moved only in floating-window mode. If the
        /// parent returns no form, PresentChildForm skips it.
        /// </summary>
        private void OpenProfitAnalysisForm()
        {
            var parameters = GetOrderParametersViewModel();
            if (parameters == null)
            {
                return;
            }

            var parent = MyParentForm;
            if (parent == null)
            {
                return;
            }

            if (_profitAnalysisForm == null || _profitAnalysisForm.IsDisposed)
            {
                var bounds = GetScreenBounds();
                var location = new System.Drawing.Point(bounds.Right, bounds.Top);
                var chainHeight = Height;
                _profitAnalysisForm = parent.OpenProfitAnalysisFormFromMontage(
                    parameters,
                    location,
                    width: 600,
                    height: chainHeight,
                    sizeLocked: true);

                if (_profitAnalysisForm != null)
                {
                    _profitAnalysisForm.FormClosed += OnProfitAnalysisFormClosed;
                }
            }
            else
            {
                _profitAnalysisForm.Width = 600;
                _profitAnalysisForm.Height = Height;

                if (caltaVan.DataManager.DataManager.IsFloatingWindows)
                {
                    var bounds = GetScreenBounds();
                    var location = new System.Drawing.Point(bounds.Right, bounds.Top);
                    _profitAnalysisForm.WindowLocation = location;
                    _profitAnalysisForm.Location = location;
                }
            }

            PresentChildForm(_profitAnalysisForm);
        }

        /// <summary>
        /// Opens under the chain's bottom edge, matching the chain's width, with a fixed height of
        /// 240. Example: a chain at (100,50) sized 900x700 gives a form at (100,750) sized 900x240.
        /// A reused form is resized and is repositioned only in floating-window mode.
        /// </summary>
        private void OpenStrikeSlidersForm()
        {
            var parameters = GetOrderParametersViewModel();
            if (parameters == null)
            {
                return;
            }

            var parent = MyParentForm;
            if (parent == null)
            {
                return;
            }

            if (_strikeSlidersForm == null || _strikeSlidersForm.IsDisposed)
            {
                var bounds = GetScreenBounds();
                var location = new System.Drawing.Point(bounds.Left, bounds.Bottom);
                var chainWidth = Width;
                _strikeSlidersForm = parent.OpenStrikeSlidersFormFromMontage(
                    parameters,
                    location,
                    width: chainWidth,
                    height: 240,
                    sizeLocked: true);

                if (_strikeSlidersForm != null)
                {
                    _strikeSlidersForm.FormClosed += OnStrikeSlidersFormClosed;
                }
            }
            else
            {
                _strikeSlidersForm.Width = Width;
                _strikeSlidersForm.Height = 240;

                if (caltaVan.DataManager.DataManager.IsFloatingWindows)
                {
                    var bounds = GetScreenBounds();
                    var location = new System.Drawing.Point(bounds.Left, bounds.Bottom);
                    _strikeSlidersForm.WindowLocation = location;
                    _strikeSlidersForm.Location = location;
                }
            }

            PresentChildForm(_strikeSlidersForm);
        }

        /// <summary>
        /// Detaches from the closing form and forgets it, so the next request creates a fresh form
        /// rather than touching a disposed one.
        /// </summary>
        private void OnProfitAnalysisFormClosed(object? sender, WinForms.FormClosedEventArgs e)
        {
            if (sender is ProfitAnalysisForm analysisForm)
            {
                analysisForm.FormClosed -= OnProfitAnalysisFormClosed;
            }

            _profitAnalysisForm = null;
        }

        private void OnStrikeSlidersFormClosed(object? sender, WinForms.FormClosedEventArgs e)
        {
            if (sender is StrikeSlidersForm strikeSlidersForm)
            {
                strikeSlidersForm.FormClosed -= OnStrikeSlidersFormClosed;
            }

            _strikeSlidersForm = null;
        }

        /// <summary>
        /// Shows the form immediately, then again through a queued call on this control's message
        /// loop. The queued call rechecks IsDisposed because the form may close in between.
        /// </summary>
        private void PresentChildForm(WinForms.Form? form)
        {
            if (form == null || form.IsDisposed)
            {
                return;
            }

            EnsureChildFormVisible(form);

            // Show the form again on the next message pump.
            if (!IsHandleCreated || IsDisposed)
            {
                return;
            }

            BeginInvoke(new Action(() =>
            {
                if (form.IsDisposed)
                {
                    return;
                }

                EnsureChildFormVisible(form);
            }));
        }

        /// <summary>
        /// Order matters: a minimized form is restored first, a hidden form is shown, and only then
        /// is it raised and activated.
        /// </summary>
        private static void EnsureChildFormVisible(WinForms.Form form)
        {
            if (form.WindowState == WinForms.FormWindowState.Minimized)
            {
                form.WindowState = WinForms.FormWindowState.Normal;
            }

            if (!form.Visible)
            {
                form.Show();
            }

            form.BringToFront();
            form.Activate();
        }

        private System.Drawing.Rectangle GetScreenBounds()
        {
            // An MDI child's Bounds are relative to the parent's client area, so they are
            // converted to screen coordinates; other windows use DesktopBounds.
            if (IsMdiChild && Parent != null)
            {
                return Parent.RectangleToScreen(Bounds);
            }

            return DesktopBounds;
        }
    }
}
