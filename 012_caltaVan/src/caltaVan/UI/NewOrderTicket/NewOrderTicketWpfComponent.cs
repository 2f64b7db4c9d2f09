/*
 * WinForms host for the market-depth ticket. It creates NewOrderTicketView and its view model,
 * passes link-group prices and order hotkeys to the ticket, and focuses the symbol search when the
 * window is activated. It keeps the window height in step with the combined market-data row. When
 * the view reports the row hidden, it remembers the height and shrinks the window; when the row is
 * shown, it grows the window back and then returns the row to a star share. Loading and saving
 * preferences call into the view so that grid sizes move between the view and the view model.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using DevExpress.Xpf.Grid;
using Microsoft.Extensions.DependencyInjection;
using caltaVan.Context;
using caltaVan.Core;
using caltaVan.Core.Component;
using caltaVan.Forms;
using caltaVan.SettingsUtilityTools;
using caltaVan.SettingsUtilityTools.Implementation;
using caltaVan.UI.HotKeysForm.Entities;
using caltaVan.UI.Ticket;
using System;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Threading;

namespace caltaVan.UI.NewOrderTicket
{
    public class NewOrderTicketWpfComponent : WpfComponent
    {
        /// <summary>
        /// The same 240 threshold as the view's minimum combined row height; hints below it are not
        /// treated as real heights.
        /// </summary>
        private const int DefaultCombinedMarketDataHeight = 240;
        /// <summary>
        /// Window height taken at the first hide that has a real hint; ??= keeps it through later
        /// hides, and the next show uses it and clears it.
        /// </summary>
        private int? _heightWithCombinedMarketData;

        public NewOrderTicketWpfComponent()
            : this("New Ticket", FormTypeEnum.NewOrderTicket)
        {
        }

        protected NewOrderTicketWpfComponent(string title, FormTypeEnum formType)
            : base(title, formType, ToolbarButtons.Minimize | ToolbarButtons.Maximize | ToolbarButtons.LinkToGroup)
        {
            // Starting window size; SimpleTicketWpfComponent replaces it after this constructor
            // runs.
            Size = new System.Drawing.Size(520, 600);
        }

        public override System.Windows.FrameworkElement CreateView(IServiceProvider services)
        {
            return new NewOrderTicketView
            {
                Focusable = true
            };
        }

        public override ObservableObject CreateViewModel(IServiceProvider services)
        {
            return services.GetRequiredService<NewOrderTicketViewModel>();
        }

        protected override void OnWpfViewHostInitialized()
        {
            base.OnWpfViewHostInitialized();

            // Only a NewOrderTicketView raises the visibility event that drives resizing.
            if (View is NewOrderTicketView ticketView)
            {
                ticketView.CombinedMarketDataVisibilityChanged += OnCombinedMarketDataVisibilityChanged;
            }
        }

        /// <summary>
        /// A symbol and price picked in a window of the link group (e.g. a microstructure feed
        /// ladder row): the ticket takes the symbol, then the price as a clicked price.
        /// </summary>
        public override async System.Threading.Tasks.Task OnContext(IContext context, bool causedByGroupChange = true)
        {
            await base.OnContext(context, causedByGroupChange);
            // Only contexts that carry a price reach this step, and the price is converted to
            // decimal for the header's selected-price stream.
            if (context is ISymbolPriceContext priceContext && ViewModel is NewOrderTicketViewModel vm)
            {
                vm.TicketVM.SymbolHeaderVM.LastSelectedPrice.OnNext((decimal)priceContext.Price);
            }
        }

        protected override void OnActivated(EventArgs e)
        {
            base.OnActivated(e);

            // Deferred so that the check runs after activation finishes. The window must still be
            // open, visible, and the active form or active MDI child; otherwise focus is left
            // alone.
            BeginInvoke(() =>
            {
                if (IsDisposed || !Visible)
                {
                    return;
                }

                var isActiveForm = MdiParent != null
                    ? ReferenceEquals(MdiParent.ActiveMdiChild, this)
                    : ReferenceEquals(Form.ActiveForm, this);

                if (!isActiveForm)
                {
                    return;
                }

                if (View is NewOrderTicketView ticketView)
                {
                    ticketView.FocusSymbolTextBox();
                }
            });
        }

        protected override bool DoApplyPreferencesSettings(caltaVan.SettingsUtilityTools.Implementation.Settings settings)
        {
            // The base settings are applied first, and then the view applies the grid sizes from
            // the view model again.
            var applied = base.DoApplyPreferencesSettings(settings);
            if (View is NewOrderTicketView view)
            {
                view.ApplyLayoutFromViewModel();
            }

            return applied;
        }

        protected override bool DoSavePreferencesSettings(caltaVan.SettingsUtilityTools.Implementation.Settings settings)
        {
            if (View is NewOrderTicketView view)
            {
                // The current grid sizes are copied into the view model before the base save runs.
                view.CaptureLayoutToViewModel();
            }

            return base.DoSavePreferencesSettings(settings);
        }

        private void OnCombinedMarketDataVisibilityChanged(bool visible, double combinedHeightHint)
        {
            // No resizing happens while the window is maximized or before a view exists.
            if (WindowState == FormWindowState.Maximized || View == null)
            {
                return;
            }

            if (!visible)
            {
                if (combinedHeightHint >= DefaultCombinedMarketDataHeight)
                {
                    // The height with the row shown is remembered only for a real hint, and only
                    // if no height is remembered yet.
                    _heightWithCombinedMarketData ??= Height;
                }

                // Deferred to Loaded priority so that the collapsed row has been laid out before
                // measuring.
                View.Dispatcher.BeginInvoke(new Action(() =>
                {
                    if (WindowState == FormWindowState.Maximized)
                    {
                        return;
                    }

                    var targetHeight = TryMeasureHeightForWpfContent();
                    // If measuring gives nothing, the hint is subtracted instead: a window 600
                    // high with a hint of 300 gives 300.
                    if (targetHeight <= 0 && combinedHeightHint >= DefaultCombinedMarketDataHeight)
                    {
                        targetHeight = Height - (int)Math.Round(combinedHeightHint);
                    }

                    // Hiding only ever shrinks the window.
                    if (targetHeight > 0 && targetHeight < Height)
                    {
                        ResizeFormHeight(targetHeight);
                    }
                }), DispatcherPriority.Loaded);
                return;
            }

            // Example: with Height 300, a hint of 240 and 620 remembered, 300 + 240 = 540 is less
            // than 620, so the window goes back to 620; with nothing remembered it grows to 540.
            var addHeight = combinedHeightHint >= DefaultCombinedMarketDataHeight
                ? (int)Math.Round(combinedHeightHint)
                : DefaultCombinedMarketDataHeight;

            var targetRestoredHeight = _heightWithCombinedMarketData.HasValue && _heightWithCombinedMarketData.Value > Height + addHeight
                ? _heightWithCombinedMarketData.Value
                : Height + addHeight;
            _heightWithCombinedMarketData = null;
            ResizeFormHeight(targetRestoredHeight, expandCombinedRowToStar: true);
        }

        /// <summary>
        /// An InfiniteGridSizeException during measuring is turned into 0, which the caller treats
        /// as no measurement.
        /// </summary>
        private int TryMeasureHeightForWpfContent()
        {
            try
            {
                return MeasureHeightForWpfContent();
            }
            catch (InfiniteGridSizeException)
            {
                return 0;
            }
        }

        private void ResizeFormHeight(int targetHeight, bool expandCombinedRowToStar = false)
        {
            if (IsDisposed || targetHeight <= 0)
            {
                return;
            }

            // Once a window handle exists, the resize is posted to run after the current message;
            // before that it runs at once.
            if (IsHandleCreated)
            {
                BeginInvoke(new Action(ResizeNow));
                return;
            }

            ResizeNow();

            void ResizeNow()
            {
                // Checked again because the window may have been disposed or maximized while the
                // call was queued.
                if (IsDisposed || WindowState == FormWindowState.Maximized)
                {
                    return;
                }

                // SetZPFormSize takes the client area; this width and target height are the window's,
                // title bar and borders included.
                SetZPFormSize(new System.Drawing.Size(Width, targetHeight) - SizeFromClientSize(System.Drawing.Size.Empty));

                // After growing the window, the row is given a star share again at Loaded
                // priority, once WPF has taken the new size.
                if (expandCombinedRowToStar && View is NewOrderTicketView ticketView)
                {
                    View.Dispatcher.BeginInvoke(new Action(ticketView.ExpandCombinedRowToStar), DispatcherPriority.Loaded);
                }
            }
        }

        protected override bool OnHotkeyPressed(Hotkey hotkey)
        {
            if (!CanHandleAction(hotkey.HotKeyAction))
            {
                return false;
            }

            // In-range actions are reported as handled even when no ticket view model is present.
            var ticketVm = (ViewModel as NewOrderTicketViewModel)?.TicketVM;
            if (ticketVm != null)
            {
                ticketVm.HotkeyDeckViewModel.RaiseInvocation(hotkey);
            }

            return true;
        }

        private static bool CanHandleAction(HotKeyAction action)
        {
            // Only the order actions, strictly between the ends of the global and order ranges, are
            // passed to the ticket; others return false and are left for other handlers.
            return action > HotKeyAction.EndOfGlobal && action < HotKeyAction.EndOfOrders;
        }
    }
}
