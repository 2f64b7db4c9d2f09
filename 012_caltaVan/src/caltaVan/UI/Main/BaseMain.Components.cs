using System.Collections.Generic;
using System.Linq;
using caltaVan.Core.Component;
using caltaVan.Forms;
using caltaVan.Option;
using caltaVan.SettingsUtilityTools;

namespace caltaVan.UI.Main
{
    /// <summary>Opening windows: through the component registries, by window kind or name.</summary>
    public partial class BaseMain
    {
        /// <summary>
        /// Opens a window of the kind (or re-activates one, as the kind's overflow rule says) for the
        /// symbol; null when the kind is unknown or no more windows of it may open.
        /// </summary>
        public BaseForm OpenNewWindow(TypeWindows typeWindows, string symbol = null, OptionInfo optionInfo = null, decimal positionSize = 0, bool isPaired = false) =>
            OpenWindow(Definitions.GetComponent(typeWindows), symbol, optionInfo, positionSize, isPaired);

        public BaseForm OpenNewWindow(FormTypeEnum formType, string symbol = null, OptionInfo optionInfo = null, decimal positionSize = 0, bool isPaired = false) =>
            OpenWindow(Definitions.GetComponent(formType), symbol, optionInfo, positionSize, isPaired);

        /// <summary>Opens a window by its registered name or one of its aliases.</summary>
        public BaseForm OpenNewWindow(string name, string symbol = null) =>
            OpenWindow(Definitions.GetComponent(name), symbol, null, 0, false);

        /// <summary>Shows the WPF shell and brings it forward; the program's main form holds it, none here.</summary>
        public virtual void ShowShell() { }

        /// <summary>The open alarm manager window; null when none is open.</summary>
        public BaseForm frmAlarmManager => GetWindows()
            .Where(window => window.Item1 is FormTypeEnum.AlarmManagerWpf or FormTypeEnum.AlarmManagerForm)
            .Select(window => window.Item2)
            .FirstOrDefault();

        /// <summary>Brings the portfolio (Portfolio Watch) forward, opening it when none is open, so the user sees the orders sent.</summary>
        public void ShowPortfolioForOrder()
        {
            var definition = Definitions.GetComponent(TypeWindows.PortfolioWatch);
            var open = OpenWindows(definition).FirstOrDefault();
            if (open != null)
                ShowWindow(open);
            else
                OpenWindow(definition, null, null, 0, false);
        }

        private static IComponentDefinitionProvider Definitions => ServicesUtils.ServiceForView<IComponentDefinitionProvider>();

        private static IComponentInstanceProvider Instances => ServicesUtils.ServiceForView<IComponentInstanceProvider>();

        /// <summary>The definition's open windows, in the order they were opened; none without a definition.</summary>
        private static List<BaseForm> OpenWindows(IComponentDefinition definition) =>
            definition == null ? [] : Instances.GetInstances(definition.ComponentId).Select(i => i.Host).Where(w => !w.IsDisposed).ToList();

        private BaseForm OpenWindow(IComponentDefinition definition, string symbol, OptionInfo optionInfo, decimal positionSize, bool isPaired) =>
            OpenWindow(definition, new ComponentActivationRequest
            {
                Parent = this,
                Symbol = symbol,
                OptionInfo = optionInfo,
                PositionSize = positionSize,
                IsPaired = isPaired,
            });

        private static BaseForm OpenWindow(IComponentDefinition definition, ComponentActivationRequest request) =>
            definition == null ? null : Instances.Create(definition, request)?.Host;
    }
}
