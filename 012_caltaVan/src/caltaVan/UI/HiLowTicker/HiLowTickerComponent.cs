/*
 * Hosts the Hi/Low ticker WPF view and view model inside a component window and passes symbol
 * changes from the view model into the component's symbol handling. CreateViewModel resolves the
 * view model from the service provider and subscribes to its SymbolContexts stream. Each non-empty
 * symbol is marshalled through RunOnUiThread to TriggerOnSymbol with NoChartsRequested. The
 * subscription is held in a single-assignment disposable, and OnDisposed releases it before the
 * base disposal runs.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using Microsoft.Extensions.DependencyInjection;
using caltaVan.Context;
using caltaVan.Core;
using caltaVan.Forms;
using caltaVan.SettingsUtilityTools;
using caltaVan.UI.Enums;
using System;
using System.ComponentModel;
using System.Reactive.Disposables;
using System.Windows;

namespace caltaVan.UI.HiLowTicker
{

    public class HiLowTickerComponent : WpfComponent
    {
        /// <summary>
        /// Read once, when the type is first initialized, from the named configuration key; it is
        /// false when that key gives no true value.
        /// </summary>
        public static bool IsEnabled = BaseUtils.ConfigUtils.GetConfigBoolean("Component.HiLowTickerWPF.IsEnabled", false);
        public const string ComponentName = "HiLowTickerWPF";
        public const string ComponentLabel = "Hi/Low Ticker";

        /// <summary>
        /// A SingleAssignmentDisposable throws if its Disposable is set a second time, so
        /// CreateViewModel can run only once per component instance. Disposing it also disposes any
        /// subscription assigned to it later.
        /// </summary>
        private readonly SingleAssignmentDisposable _symbolContextSubscription = new();

        public HiLowTickerComponent()
            : base(ComponentLabel, FormTypeEnum.HiLowTickerWPF, ToolbarButtons.Minimize | ToolbarButtons.LinkToGroup)
        {
            // Starting window size in pixels, width 550 by height 400.
            Size = new System.Drawing.Size(550, 400);
        }

        public override ObservableObject CreateViewModel(IServiceProvider services)
        {
            var viewModel = services.GetRequiredService<HiLowTickerViewModel>();
            // The subscription stays live until OnDisposed, so symbol changes keep reaching this
            // component for as long as it exists.
            _symbolContextSubscription.Disposable = viewModel.SymbolContexts.Subscribe(OnSymbolContextChanged);

            return viewModel;
        }

        public override FrameworkElement CreateView(IServiceProvider services)
        {
            return new HiLowTickerView
            {
                Focusable = true,
            };
        }

        protected override void OnDisposed()
        {
            _symbolContextSubscription.Dispose();
            base.OnDisposed();
        }

        private void OnSymbolContextChanged(ISymbolContext symbolContext)
        {
            var symbol = symbolContext?.Symbol;
            // A null context, or a context whose symbol is null or empty, is dropped, so an empty
            // symbol never reaches TriggerOnSymbol.
            if (string.IsNullOrEmpty(symbol))
                return;

            this.RunOnUiThread(() => TriggerOnSymbol(symbol, GroupSymbolChangeStatus.NoChartsRequested));
        }


        #region BOILERPLATE

        protected override void Dispose(bool disposing)
        {
            // Only the managed path (disposing true) touches the container, and only when
            // InitializeComponent has created it.
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }
        private IContainer components;

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(510, 400);
            Text = "HiLowTickerComponent";
        }
        #endregion
    }
}
