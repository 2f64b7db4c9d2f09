using Infragistics.Win;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinListView;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace caltaVan.Forms;

partial class WindowSelectionForm
{
    private IContainer components;
    private UltraListView listWindows;
    private UltraButton btnClose;
    private UltraButton btnCloseWindow;
    private UltraButton btnCenter;
    private UltraButton btnBringToFront;
    private UltraButton btnSendToBack;

    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
        listWindows = new UltraListView();
        btnBringToFront = new UltraButton();
        btnCenter = new UltraButton();
        btnCloseWindow = new UltraButton();
        btnClose = new UltraButton();
        btnSendToBack = new UltraButton();
        BaseForm_Fill_Panel.ClientArea.SuspendLayout();
        BaseForm_Fill_Panel.SuspendLayout();
        ((ISupportInitialize)ultraToolbarsManager).BeginInit();
        ((ISupportInitialize)listWindows).BeginInit();
        SuspendLayout();
        // 
        // BaseForm_Fill_Panel
        // 
        BaseForm_Fill_Panel.ClientArea.Controls.Add(btnSendToBack);
        BaseForm_Fill_Panel.ClientArea.Controls.Add(btnClose);
        BaseForm_Fill_Panel.ClientArea.Controls.Add(btnCloseWindow);
        BaseForm_Fill_Panel.ClientArea.Controls.Add(btnCenter);
        BaseForm_Fill_Panel.ClientArea.Controls.Add(btnBringToFront);
        BaseForm_Fill_Panel.ClientArea.Controls.Add(listWindows);
        BaseForm_Fill_Panel.Margin = new Padding(6, 3, 6, 3);
        BaseForm_Fill_Panel.Size = new Size(684, 770);
        // 
        // ultraToolbarsManager
        // 
        ultraToolbarsManager.MenuSettings.ForceSerialization = true;
        ultraToolbarsManager.ToolbarSettings.AllowCustomize = DefaultableBoolean.False;
        ultraToolbarsManager.ToolbarSettings.AllowDockBottom = DefaultableBoolean.False;
        ultraToolbarsManager.ToolbarSettings.AllowDockLeft = DefaultableBoolean.False;
        ultraToolbarsManager.ToolbarSettings.AllowDockRight = DefaultableBoolean.False;
        ultraToolbarsManager.ToolbarSettings.AllowDockTop = DefaultableBoolean.True;
        ultraToolbarsManager.ToolbarSettings.AllowFloating = DefaultableBoolean.False;
        // 
        // listWindows
        // 
        listWindows.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
        listWindows.Location = new Point(6, 6);
        listWindows.Margin = new Padding(5, 3, 5, 3);
        listWindows.Name = "listWindows";
        listWindows.Size = new Size(521, 757);
        listWindows.TabIndex = 0;
        listWindows.Text = "ultraListView1";
        listWindows.View = UltraListViewStyle.List;
        listWindows.ViewSettingsDetails.ImageSize = new Size(0, 0);
        listWindows.ViewSettingsIcons.ImageSize = new Size(0, 0);
        listWindows.ViewSettingsList.ColumnWidth = -1;
        listWindows.ViewSettingsList.ImageSize = new Size(0, 0);
        listWindows.ViewSettingsList.MultiColumn = false;
        // 
        // btnBringToFront
        // 
        btnBringToFront.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        btnBringToFront.Location = new Point(537, 7);
        btnBringToFront.Margin = new Padding(5, 3, 5, 3);
        btnBringToFront.Name = "btnBringToFront";
        btnBringToFront.Size = new Size(140, 32);
        btnBringToFront.TabIndex = 1;
        btnBringToFront.Text = "Bring To Front";
        btnBringToFront.Click += btnBringToFront_Click;
        // 
        // btnCenter
        // 
        btnCenter.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        btnCenter.Location = new Point(537, 86);
        btnCenter.Margin = new Padding(5, 3, 5, 3);
        btnCenter.Name = "btnCenter";
        btnCenter.Size = new Size(140, 32);
        btnCenter.TabIndex = 3;
        btnCenter.Text = "Center";
        btnCenter.Click += btnCenter_Click;
        // 
        // btnCloseWindow
        // 
        btnCloseWindow.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        btnCloseWindow.Location = new Point(537, 125);
        btnCloseWindow.Margin = new Padding(5, 3, 5, 3);
        btnCloseWindow.Name = "btnCloseWindow";
        btnCloseWindow.Size = new Size(140, 32);
        btnCloseWindow.TabIndex = 4;
        btnCloseWindow.Text = "Close Window";
        btnCloseWindow.Click += btnCloseWindow_Click;
        // 
        // btnClose
        // 
        btnClose.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        btnClose.DialogResult = DialogResult.Cancel;
        btnClose.Location = new Point(537, 731);
        btnClose.Margin = new Padding(5, 3, 5, 3);
        btnClose.Name = "btnClose";
        btnClose.Size = new Size(140, 32);
        btnClose.TabIndex = 5;
        btnClose.Text = "Close";
        // 
        // btnSendToBack
        // 
        btnSendToBack.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        btnSendToBack.Location = new Point(537, 46);
        btnSendToBack.Margin = new Padding(5, 3, 5, 3);
        btnSendToBack.Name = "btnSendToBack";
        btnSendToBack.Size = new Size(140, 32);
        btnSendToBack.TabIndex = 2;
        btnSendToBack.Text = "Send To Back";
        btnSendToBack.Click += btnSendToBack_Click;
        // 
        // WindowSelectionForm
        // 
        AutoScaleDimensions = new SizeF(7f, 15f);
        AutoScaleMode = AutoScaleMode.Font;
        CancelButton = btnClose;
        ClientSize = new Size(700, 810);
        Margin = new Padding(7, 3, 7, 3);
        MinimizeBox = false;
        MinimumSize = new Size(680, 330);
        Name = "WindowSelectionForm";
        StartPosition = FormStartPosition.CenterParent;
        Text = "Windows";
        BaseForm_Fill_Panel.ClientArea.ResumeLayout(false);
        BaseForm_Fill_Panel.ResumeLayout(false);
        ((ISupportInitialize)ultraToolbarsManager).EndInit();
        ((ISupportInitialize)listWindows).EndInit();
        ResumeLayout(false);
    }
}
