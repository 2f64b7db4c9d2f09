using System.Windows.Forms;
using RalvoLio.DataClient.Subscriptions;
using caltaVan.Forms;
using caltaVan.SettingsUtilityTools;

namespace caltaVan.UI.Halts;

/// <summary>
/// The Trading Halts window (back-office users): one row per halted symbol, from
/// <see cref="HaltsList"/>. One is made for the session, when first opened; closing it hides it.
/// </summary>
public class HaltsForm : BaseForm
{
    public HaltsForm() : base(FormTypeEnum.HaltsForm)
    {
        Text = "Trading Halts";
        Size = new System.Drawing.Size(800, 300);
        Controls.Add(new DataGridView
        {
            Dock = DockStyle.Fill,
            ReadOnly = true,
            AllowUserToAddRows = false,
            RowHeadersVisible = false,
            AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill,
            DataSource = new HaltsList(ServicesUtils.ServiceForView<SubscriptionManager>(), SynchronizationContext.Current),
        });
    }

    protected override void OnFormClosing(FormClosingEventArgs e)
    {
        // The one window of the session, and its one halts request, stay for the next time the
        // toolbar shows it.
        if (e.CloseReason == CloseReason.UserClosing)
        {
            e.Cancel = true;
            Hide();
        }

        base.OnFormClosing(e);
    }
}
