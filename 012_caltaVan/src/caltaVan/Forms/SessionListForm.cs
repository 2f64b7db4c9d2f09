using System.Windows.Forms;
using caltaVan.SettingsUtilityTools;

namespace caltaVan.Forms;

/// <summary>
/// A window of the session that lists its rows in a read-only grid (System Messages, Trading Halts,
/// News): one is made for the session, and closing it hides it, so it keeps its rows for the next
/// time the toolbar shows it.
/// </summary>
public abstract class SessionListForm : BaseForm
{
    protected SessionListForm(FormTypeEnum formType, string title, System.Drawing.Size size, object rows) : base(formType)
    {
        Text = title;
        Size = size;
        BaseForm_Fill_Panel.ClientArea.Controls.Add(new DataGridView
        {
            Dock = DockStyle.Fill,
            ReadOnly = true,
            AllowUserToAddRows = false,
            RowHeadersVisible = false,
            AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill,
            DataSource = rows,
        });
    }

    protected override void OnFormClosing(FormClosingEventArgs e)
    {
        if (e.CloseReason == CloseReason.UserClosing)
        {
            e.Cancel = true;
            Hide();
        }

        base.OnFormClosing(e);
    }
}
