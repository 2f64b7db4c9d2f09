/*
 * Lists a caller-supplied set of open forms and lets the user bring the selected ones to the
 * front, send them to the back, center them or close them. Windows must be set before the form
 * loads, because OnLoad reads it once to fill the list, and each list item carries its form in
 * Tag. When DataManager.IsFloatingWindows is set, z-order changes go through Win32 SetWindowPos.
 * Otherwise they use the WinForms BringToFront and SendToBack methods.
 */
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinListView;
using CybeVio.WinControl;
using System;
using System.Linq;
using System.Collections.Generic;
using System.Windows.Forms;

namespace caltaVan.Forms;

public partial class WindowSelectionForm : BaseForm
{
    /// <summary>
    /// SetWindowPos flags, combined so that a call changes only z-order and keeps size, position
    /// and activation as they are.
    /// </summary>
    public const uint SWP_NOSIZE = 1;
    public const uint SWP_NOMOVE = 2;
    public const uint SWP_NOACTIVATE = 16;

    /// <summary>
    /// Standard hWndInsertAfter handles for SetWindowPos: bottom of the z-order (1) and top (0).
    /// </summary>
    public static readonly IntPtr HWND_BOTTOM = new IntPtr(1);
    public static readonly IntPtr HWND_TOP = new IntPtr(0);

    /// <summary>
    /// Read only in OnLoad, so assigning it after the form has loaded does not change the list.
    /// </summary>
    public IEnumerable<(string Id, BaseForm Form)> Windows { get; set; } = new List<(string, BaseForm)>();

    public WindowSelectionForm()
    {
        InitializeComponent();
        this.SetZPFormSize(new System.Drawing.Size(516, 490));
        this.Load += OnLoad;
    }

    private void OnLoad(object sender, EventArgs e)
    {
        // Keeps selected items highlighted while focus is on the buttons.
        listWindows.ItemSettings.HideSelection = false;
        listWindows.ItemSettings.SelectedAppearance.BackColor = System.Drawing.Color.WhiteSmoke;
        listWindows.ItemSettings.SelectedAppearance.ForeColor = System.Drawing.Color.Black;
        var i = 0;
        foreach (var window in Windows)
        {
            // The item key is the running index ("0", "1", ...), so two windows with the same Id
            // do not clash; the Id is only the displayed value.
            var item = new UltraListViewItem(i.ToString())
            {
                Value = window.Id,
                Tag = window.Form,
            };
            listWindows.Items.Add(item);
            i++;
        }
    }

    private void btnBringToFront_Click(object sender, EventArgs e)
    {
        foreach (UltraListViewItem item in listWindows.SelectedItems)
        {
            if (item.Tag is BaseForm form)
            {
                // Disposed forms are skipped, but their entries stay in the list.
                if (!form.IsDisposed)
                    BringToFront(form);
            }
        }
    }

    private void BringToFront(BaseForm form)
    {
        UnminimizeForm(form);
        if (caltaVan.DataManager.DataManager.IsFloatingWindows)
        {
            // Raises this dialog to the top, then places the target form right below it (inserted
            // after Handle). The target ends up above other windows but stays under this dialog.
            NativeMethods.SetWindowPos(Handle, HWND_TOP, 0, 0, 0, 0, SWP_NOSIZE | SWP_NOMOVE | SWP_NOACTIVATE);
            NativeMethods.SetWindowPos(form.Handle, Handle, 0, 0, 0, 0, SWP_NOSIZE | SWP_NOMOVE | SWP_NOACTIVATE);
        }
        else
        {
            form.BringToFront();
        }
    }

    private void btnCenter_Click(object sender, EventArgs e)
    {
        foreach (UltraListViewItem item in listWindows.SelectedItems)
        {
            if (item.Tag is BaseForm form)
            {
                if (!form.IsDisposed)
                {
                    UnminimizeForm(form);
                    // Floating or parentless forms are centered on the primary screen's working
                    // area. For example, a 1920-wide area and an 800-wide form give x = 560.
                    if (caltaVan.DataManager.DataManager.IsFloatingWindows || form.Parent == null)
                    {
                        form.Location = new System.Drawing.Point((Screen.PrimaryScreen.WorkingArea.Width - form.Width) / 2, (Screen.PrimaryScreen.WorkingArea.Height - form.Height) / 2);
                    }
                    else
                    {
                        // Docked child forms are centered within their parent's size instead.
                        form.Location = new System.Drawing.Point((form.Parent.Width - form.Width) / 2, (form.Parent.Height - form.Height) / 2);
                    }
                    BringToFront(form);
                }
            }
        }
    }

    private void btnCloseWindow_Click(object sender, EventArgs e)
    {
        // Iterates over a ToList snapshot because items are removed from the list inside the loop.
        foreach (var ucItem in listWindows.SelectedItems.ToList())
        {
            if (ucItem.Tag is BaseForm form)
            {
                if (!form.IsDisposed)
                    form.Close();
            }
            // Removes the entry even when its form was already disposed.
            listWindows.Items.Remove(ucItem);
        }
    }

    private void btnSendToBack_Click(object sender, EventArgs e)
    {
        foreach (UltraListViewItem item in listWindows.SelectedItems)
        {
            if (item.Tag is BaseForm form)
            {
                if (!form.IsDisposed)
                {
                    if (caltaVan.DataManager.DataManager.IsFloatingWindows)
                    {
                        NativeMethods.SetWindowPos(form.Handle, HWND_BOTTOM, 0, 0, 0, 0, SWP_NOSIZE | SWP_NOMOVE | SWP_NOACTIVATE);
                    }
                    else
                    {
                        form.SendToBack();
                        form.SendToBack();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Restores minimized forms so that later moves and z-order changes take visible effect.
    /// </summary>
    private void UnminimizeForm(BaseForm form)
    {
        if (form.WindowState == FormWindowState.Minimized)
            form.WindowState = FormWindowState.Normal;
    }

}
