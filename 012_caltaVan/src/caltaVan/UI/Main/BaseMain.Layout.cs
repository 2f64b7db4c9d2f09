using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using caltaVan.Core.Component;
using caltaVan.Forms;
using caltaVan.SettingsUtilityTools;
using caltaVan.SettingsUtilityTools.Implementation;
using caltaVan.UI.OptionChain;
using caltaVan.UI.OptionsMontage;
using caltaVan.UI.Util;

namespace caltaVan.UI.Main
{
    /// <summary>What follows a logon: the back-office flag, and at the first one the saved layout.</summary>
    public partial class BaseMain
    {
        private bool _loggedOn;

        /// <summary>The saved layout was skipped at the start: it is then neither saved nor asked for at close.</summary>
        private bool _layoutSkipped;

        /// <summary>
        /// The user is logged on: <see cref="DataManager.DataManager.IsBackOffice"/> follows the
        /// data client's; after the first logon the layout saved at the last close
        /// (<see cref="LayoutFilePath"/>) reopens, unless the user asked to skip it.
        /// </summary>
        public void OnLoggedOn(bool isBackOffice)
        {
            ServicesUtils.ServiceForView<DataManager.DataManager>().IsBackOffice = isBackOffice;
            if (_loggedOn) return;
            _loggedOn = true;

            if (SkipLayoutHotkey.ShouldSkipSavedLayout(out var reason))
            {
                BaseUtils.Logging.Log(nameof(BaseMain), nameof(OnLoggedOn), $"Saved layout skipped: {reason}");
                _layoutSkipped = true;
                return;
            }
            LoadLayout(LayoutFilePath);
        }

        /// <summary>
        /// Reopens the windows of a layout file, each with its saved settings (those saved hidden
        /// stay hidden); the main window takes its own entry. The windows an option chain opened
        /// beside itself reopen on their chain once the chains are open.
        /// </summary>
        public void LoadLayout(string path)
        {
            var onChains = new List<Settings>();
            foreach (var settings in SettingsManager.LoadFromFile(path))
            {
                if (settings.FormType == nameof(FormTypeEnum.MainForm))
                {
                    MainSettings = settings;
                    continue;
                }
                if (settings.LayoutSettings.Get(OptionChainWpfComponent.HostLayoutKey) as string == OptionChainWpfComponent.ComponentName)
                {
                    onChains.Add(settings);
                    continue;
                }

                var window = OpenWindow(Definitions.GetComponent(settings.FormType),
                    new ComponentActivationRequest { Parent = this, FromLayout = true, LayoutSettings = settings });
                if (window == null) continue;

                window.ApplySettings();
                if (settings.LayoutSettings.Get(BaseForm.WindowVisibilityKey) is not false)
                    ShowWindow(window);
            }

            foreach (var settings in onChains)
                ReopenOnOptionChain(settings);
        }

        /// <summary>
        /// A Profit Analysis or Strike Sliders window saved from an option chain opens on the open
        /// chain of its saved symbol as the chain opens it (beside it, its size locked), takes its
        /// saved settings and is handed to the chain as its own; without that chain it is left out.
        /// </summary>
        private void ReopenOnOptionChain(Settings settings)
        {
            var symbol = settings.LayoutSettings.Get("OptionSymbol") as string;
            var chain = OpenWindows(Definitions.GetComponent(FormTypeEnum.OptionChain)).OfType<OptionChainWpfComponent>()
                .FirstOrDefault(c => string.Equals(c.CurrentSymbol, symbol, StringComparison.OrdinalIgnoreCase));
            if (chain?.GetOrderParametersViewModel() is not { } order) return;

            OnDemandLayoutForm form = settings.FormType == nameof(FormTypeEnum.ProfitAnalysis)
                ? OpenProfitAnalysisFormFromMontage(order, new Point(chain.Right, chain.Top), width: 600, height: chain.Height, sizeLocked: true)
                : OpenStrikeSlidersFormFromMontage(order, new Point(chain.Left, chain.Bottom), width: chain.Width, height: 240, sizeLocked: true);
            form.CurrentSettings = settings;
            form.ApplySettings();
            if (form is ProfitAnalysisForm analysis)
                chain.SetRestoredProfitAnalysisForm(analysis);
            else
                chain.SetRestoredStrikeSlidersForm((StrikeSlidersForm)form);
        }
    }
}
