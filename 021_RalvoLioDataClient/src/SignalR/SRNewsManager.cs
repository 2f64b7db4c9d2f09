/*
 * Receives news from a SignalR hub and hands each headline to the subscription manager, and can
 * hold one news subscription request until the connection comes up. Headlines arrive singly or in
 * lists and are dispatched one at a time, with exceptions logged inside each handler. After an
 * automatic reconnect, it resubscribes by passing null symbol and category.
 */
using System.Text.Json;
using RalvoLio.Models.News;
using RalvoLio.DataClient.Subscriptions;
using BaseUtils;

using Microsoft.AspNetCore.SignalR.Client;
using System.Collections.Immutable;
using System.Threading.Tasks;
#pragma warning disable CS0618

namespace RalvoLio.DataClient.SignalR;

using Logging = BaseUtils.Logging;

public class SRNewsManager : SRManagerBase
{
    /// <summary>
    /// Server timeout of 30 s and keep-alive of 15 s; the server timeout must be greater than zero.
    /// </summary>
    public SRNewsManager(SubscriptionManager subscriptionManager, string url, bool traceLogging = false) 
        :base(subscriptionManager, url, traceLogging, TimeSpan.FromSeconds(30), TimeSpan.FromSeconds(15))
    {
    }

    /// <summary>
    /// Static, so this lock, the flag and the pending pair are shared by every SRNewsManager
    /// instance, and the latest request from any instance wins.
    /// </summary>
    private static readonly object _delayLock = new object();

    private static bool _isSubscriptionDelayed = false;

    private static (string, string) _delayedSubscriptionSymbolCategory = (string.Empty, string.Empty);

    /// <summary>
    /// Replays the held subscription once under the lock, then clears the flag so later connects do
    /// not repeat it.
    /// </summary>
    protected override void OnConnected()
    {
        lock (_delayLock)
        {
            if (_isSubscriptionDelayed)
            {
                SubscriptionManager.SubscribeNews(_delayedSubscriptionSymbolCategory.Item1, _delayedSubscriptionSymbolCategory.Item2);
                _isSubscriptionDelayed = false;
            }
        }
    }

    /// <summary>
    /// Re-arms the flag without changing the stored pair, so the next OnConnected resubscribes the
    /// last stored symbol and category, or the initial pair if none was stored.
    /// </summary>
    protected override void OnDisconnected()
    {
        _isSubscriptionDelayed = true;
    }

    /// <summary>
    /// SendAsync does not wait for the server method to finish, while InvokeAsync waits for its
    /// completion. The task from FireWhenConnected is not awaited, so this method returns at once.
    /// </summary>
    public void ExampleClientSendingToServer()
    {
        FireWhenConnected(async connection =>
        {
            //fire and forget
            await connection.SendAsync("MethodName", "AnyParameter1", "AnyParameter2...etc");
            await connection.InvokeAsync("MethodName", "AnyParameter1", "AnyParameter2...etc");
        }, callingMethodName: nameof(ExampleClientSendingToServer));
    }

    public void DelaySubscriptionUntilConnection(string symbol, string category)
    {
        lock (_delayLock)
        {
            _delayedSubscriptionSymbolCategory = (symbol, category);
            _isSubscriptionDelayed = true;
        }
    }

    protected override void InitializeCallbacks(HubConnection hubConnection)
    {
        try
        {
            hubConnection.On<News>("NewsSubscriptionPipeLine", news =>
            {
                try
                {
                    SubscriptionManager.DispatchHeadline(news);
                }
                catch (Exception ex)
                {
                    Logging.LogException(ex);
                }
            });

            // An exception on one item is logged and ends dispatch for the rest of that list.
            hubConnection.On<List<News>>("AllNewsPipeline", news =>
            {
                try
                {
                    var lenght = news.Count;
                    for (var i = 0; i < lenght; i++)
                        SubscriptionManager.DispatchHeadline(news[i]);
                }
                catch (Exception ex)
                {
                    Logging.LogException(ex);
                }
            });

            // Added alongside the base class's Reconnected handler; both run on each successful
            // reconnect.
            hubConnection.Reconnected += (task) =>
            {
                try
                {
                    SubscriptionManager.SubscribeNews(null!, null!);
                }
                catch (Exception ex)
                {
                    Logging.LogException(ex);
                }

                return Task.CompletedTask;
            };
        }
        catch (Exception ex)
        {
            Logging.LogException(ex);
        }
    }
}
