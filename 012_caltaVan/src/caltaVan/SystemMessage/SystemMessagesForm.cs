using RalvoLio.DataClient.Subscriptions;
using caltaVan.Forms;
using caltaVan.SettingsUtilityTools;

namespace caltaVan.SystemMessage;

/// <summary>
/// The System Messages window: each system message with its time, newest first. One is made at
/// the start, so that it holds the messages from the logon on; closing it hides it.
/// </summary>
public class SystemMessagesForm : SessionListForm
{
    public SystemMessagesForm() : this(new SystemMessagesList(ServicesUtils.ServiceForView<SubscriptionManager>(), SynchronizationContext.Current))
    {
    }

    private SystemMessagesForm(SystemMessagesList messages)
        : base(FormTypeEnum.SystemMessagesForm, "System Messages", new System.Drawing.Size(500, 300), messages)
    {
        Messages = messages;
    }

    public SystemMessagesList Messages { get; }
}
