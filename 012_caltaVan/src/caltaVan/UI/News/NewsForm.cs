using RalvoLio.DataClient.Subscriptions;
using caltaVan.Forms;
using caltaVan.SettingsUtilityTools;
using System.Windows.Forms;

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
        // A headline's Symbol cell is written for an HTML grid ("AAPL <sup>+2</sup>"); this plain grid shows its text.
        var grid = BaseForm_Fill_Panel.ClientArea.Controls.OfType<DataGridView>().Single();
        grid.CellFormatting += (_, e) =>
        {
            if (grid.Columns[e.ColumnIndex].DataPropertyName == nameof(NewsHeadlineRowViewModel.Symbol) && e.Value is string symbol)
                e.Value = System.Text.RegularExpressions.Regex.Replace(symbol, "<[^>]+>", string.Empty);
        };
    }
}
