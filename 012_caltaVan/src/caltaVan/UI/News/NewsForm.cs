using RalvoLio.DataClient.Subscriptions;
using caltaVan.Forms;
using caltaVan.SettingsUtilityTools;

namespace caltaVan.UI.News;

/// <summary>
/// The News window: the news service's headlines, newest first, from <see cref="NewsList"/>. The
/// data client holds one news subscription, so one is made for the session, when first opened;
/// closing it hides it.
/// </summary>
public class NewsForm : SessionListForm
{
    public NewsForm() : base(FormTypeEnum.NewsForm, "News", new System.Drawing.Size(800, 400),
        new NewsList(ServicesUtils.ServiceForView<SubscriptionManager>(), SynchronizationContext.Current))
    {
    }
}
