using RalvoLio.DataClient.Subscriptions;
using caltaVan.Forms;
using caltaVan.SettingsUtilityTools;

namespace caltaVan.UI.Halts;

/// <summary>
/// The Trading Halts window (back-office users): one row per halted symbol, from
/// <see cref="HaltsList"/>. One is made for the session, when first opened, with its one halts
/// request; closing it hides it.
/// </summary>
public class HaltsForm : SessionListForm
{
    public HaltsForm() : base(FormTypeEnum.HaltsForm, "Trading Halts", new System.Drawing.Size(800, 300),
        new HaltsList(ServicesUtils.ServiceForView<SubscriptionManager>(), SynchronizationContext.Current))
    {
    }
}
