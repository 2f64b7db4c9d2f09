using System.Windows.Forms;
using RalvoLio.DataClient.Subscriptions;
using caltaVan.Forms;
using caltaVan.SettingsUtilityTools;

namespace caltaVan.SystemMessage;

/// <summary>
/// The System Messages window: each system message with its time, newest first. One is made at
/// the start, so that it holds the messages from the logon on; closing it hides it.
/// </summary>
public class SystemMessagesForm : BaseForm
{
    public SystemMessagesForm() : base(FormTypeEnum.SystemMessagesForm)
    {
        Text = "System Messages";
        Size = new System.Drawing.Size(500, 300);
        Messages = new SystemMessagesList(ServicesUtils.ServiceForView<SubscriptionManager>(), SynchronizationContext.Current);
        Controls.Add(new DataGridView
        {
            Dock = DockStyle.Fill,
            ReadOnly = true,
            AllowUserToAddRows = false,
            RowHeadersVisible = false,
            AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill,
            DataSource = Messages,
        });
    }

    public SystemMessagesList Messages { get; }

    protected override void OnFormClosing(FormClosingEventArgs e)
    {
        // The one window of the session stays for the next time the toolbar shows it.
        if (e.CloseReason == CloseReason.UserClosing)
        {
            e.Cancel = true;
            Hide();
        }

        base.OnFormClosing(e);
    }
}
