/*
 * Shows two check boxes for order preferences inside a preferences host and turns them back into a
 * preferences object. The full constructor copies the incoming values into the boxes and keeps a
 * callback. GetPreferences reads the boxes into a new object, and Apply hands that object to the
 * callback.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win.UltraWinEditors;
using caltaVan.Forms;
using caltaVan.SettingsUtilityTools;

namespace caltaVan.UI.Crypto.OrderForm;

public class DisplayPreferencesForm : PreferencesHostedControl
{
    private Action<CryptoOrderPreferences> _applyPreferences;

    private IContainer components;

    private UltraCheckEditor checkAutoLoadQty;

    private UltraCheckEditor checkDisableConfirmation;

    List<ICryptoOrderPreferencesControl> _childControls = new List<ICryptoOrderPreferencesControl>();

    public DisplayPreferencesForm()
    {
        InitializeComponent();
    }

    /// <summary>
    /// InitializeComponent must run first so that the check boxes exist before their Checked state
    /// is set from preferences.
    /// </summary>
    public DisplayPreferencesForm(CryptoOrderPreferences preferences, Action<CryptoOrderPreferences> applyPreferences)
    {
        InitializeComponent();
        _applyPreferences = applyPreferences;

        checkAutoLoadQty.Checked = preferences.AutoLoadPositionQty;
        checkDisableConfirmation.Checked = preferences.DisableOrderConfirmation;
    }

    public CryptoOrderPreferences GetPreferences()
    {
        // A new object is built on each call from the current box states, not from the object
        // given to the constructor.
        return new CryptoOrderPreferences()
        {
            AutoLoadPositionQty = checkAutoLoadQty.Checked,
            DisableOrderConfirmation = checkDisableConfirmation.Checked,
        };
    }

    public override void Apply()
    {
        // Null-conditional call: with no callback, as after the parameterless constructor, Apply
        // does nothing.
        _applyPreferences?.Invoke(GetPreferences());
    }

    public void AddChildControl(ICryptoOrderPreferencesControl control)
    {
        _childControls.Add(control);
    }

    protected override void Dispose(bool disposing)
    {
        // The designer container is disposed only on explicit disposal; the base class handles the
        // rest.
        if (disposing && components != null)
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
        checkAutoLoadQty = new UltraCheckEditor();
        checkDisableConfirmation = new UltraCheckEditor();
        ((ISupportInitialize)checkAutoLoadQty).BeginInit();
        ((ISupportInitialize)checkDisableConfirmation).BeginInit();
        SuspendLayout();
        // 
        // checkAutoLoadQty
        // 
        checkAutoLoadQty.Location = new Point(4, 5);
        checkAutoLoadQty.Margin = new Padding(4, 5, 4, 5);
        checkAutoLoadQty.Name = "checkAutoLoadQty";
        checkAutoLoadQty.Size = new Size(460, 31);
        checkAutoLoadQty.TabIndex = 13;
        checkAutoLoadQty.Text = "Auto-Load Quantity from Position on Symbol Change";
        // 
        // checkDisableConfirmation
        // 
        checkDisableConfirmation.Location = new Point(4, 46);
        checkDisableConfirmation.Margin = new Padding(4, 5, 4, 5);
        checkDisableConfirmation.Name = "checkDisableConfirmation";
        checkDisableConfirmation.Size = new Size(460, 31);
        checkDisableConfirmation.TabIndex = 14;
        checkDisableConfirmation.Text = "Disable Order Confirmation";
        // 
        // DisplayPreferencesForm
        // 
        AutoScaleDimensions = new SizeF(6f, 13f);
        AutoScaleMode = AutoScaleMode.Font;
        Controls.Add(checkDisableConfirmation);
        Controls.Add(checkAutoLoadQty);
        Margin = new Padding(4, 5, 4, 5);
        Name = "DisplayPreferencesForm";
        Size = new Size(578, 555);
        ((ISupportInitialize)checkAutoLoadQty).EndInit();
        ((ISupportInitialize)checkDisableConfirmation).EndInit();
        ResumeLayout(false);
    }
}
