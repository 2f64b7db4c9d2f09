using System.Windows.Forms;
using RalvoLio.DataClient.Subscriptions;
using caltaVan.Forms;
using caltaVan.SettingsUtilityTools;

namespace caltaVan.UI.News;

/// <summary>
/// The News window: the news service's headlines, newest first, from <see cref="NewsList"/>. The
/// data client holds one news subscription, so one is made for the session, when first opened;
/// closing it hides it.
/// </summary>
public class NewsForm : BaseForm
{
    public NewsForm() : base(FormTypeEnum.NewsForm)
    {
        Text = "News";
        Size = new System.Drawing.Size(800, 400);
        Controls.Add(new DataGridView
        {
            Dock = DockStyle.Fill,
            ReadOnly = true,
            AllowUserToAddRows = false,
            RowHeadersVisible = false,
            AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill,
            DataSource = new NewsList(ServicesUtils.ServiceForView<SubscriptionManager>(), SynchronizationContext.Current),
        });
    }

    protected override void OnFormClosing(FormClosingEventArgs e)
    {
        // The one window of the session, and its news subscription, stay for the next time the
        // toolbar shows it.
        if (e.CloseReason == CloseReason.UserClosing)
        {
            e.Cancel = true;
            Hide();
        }

        base.OnFormClosing(e);
    }
}
