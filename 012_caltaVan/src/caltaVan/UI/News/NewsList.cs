using System.ComponentModel;
using RalvoLio.DataClient.Subscriptions;
using caltaVan.Forms;

namespace caltaVan.UI.News;

/// <summary>
/// The rows the News window lists, newest first: each headline the data client's news service
/// delivers (<see cref="SubscriptionManager.HeadlineDataStream"/>) goes on top. Made, it asks the
/// news service for the latest headlines of all symbols and for those that follow
/// (<see cref="SubscriptionManager.SendNewsRequest"/>, which hands the latest oldest first).
/// Headlines are taken on the given context (the window's UI thread), at once when there is none.
/// </summary>
public class NewsList : BindingList<NewsHeadlineRowViewModel>
{
    public NewsList(SubscriptionManager subscriptionManager, SynchronizationContext context)
    {
        subscriptionManager.HeadlineDataStream.Subscribe(headline =>
        {
            var row = new NewsHeadlineRowViewModel(headline);
            context.PostOrRun(() => Insert(0, row));
        });
        // Asked after the handler is set, so that no headline of the answer is missed.
        subscriptionManager.SendNewsRequest(null, null);
    }
}
