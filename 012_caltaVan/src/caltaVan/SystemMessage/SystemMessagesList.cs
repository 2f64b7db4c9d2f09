using System.ComponentModel;
using RalvoLio.DataClient.Subscriptions;
using RalvoLio.Models.DataClient.Interfaces;
using caltaVan.Forms;

namespace caltaVan.SystemMessage;

/// <summary>
/// The messages the System Messages window lists, newest first, each with the time it arrived: the
/// data server's (<see cref="SubscriptionManager.OnSystemMessage"/>,
/// <see cref="SubscriptionManager.OnSystemMessageString"/>) and the program's own
/// (<see cref="SubscriptionManager.CustomSystemMessageEvent"/>). Messages are added on the given
/// context (the window's UI thread), at once when there is none.
/// </summary>
public class SystemMessagesList : BindingList<SystemMessageEntry>
{
    private readonly SynchronizationContext _context;

    public SystemMessagesList(SubscriptionManager subscriptionManager, SynchronizationContext context)
    {
        _context = context;
        subscriptionManager.OnSystemMessage += (_, message) => Receive(Text(message));
        subscriptionManager.OnSystemMessageString += (_, message) => Receive(message);
        subscriptionManager.CustomSystemMessageEvent += (_, message) => Receive(message);
    }

    /// <summary>The server's code, then its remark when it has one.</summary>
    private static string Text(ISystemMessage message) =>
        string.IsNullOrEmpty(message.Remark) ? message.MsgCode.ToString() : $"{message.MsgCode}: {message.Remark}";

    private void Receive(string text)
    {
        var entry = new SystemMessageEntry(DateTime.Now, text);
        _context.PostOrRun(() => Insert(0, entry));
    }
}

/// <summary>One system message and the time it arrived.</summary>
public record SystemMessageEntry(DateTime Time, string Message);
