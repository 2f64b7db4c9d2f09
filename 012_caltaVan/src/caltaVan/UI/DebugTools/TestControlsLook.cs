/*
 * A debug window that shows a sample of standard WinForms and Infragistics controls beside a small
 * inspector for the running application. Each time the window is activated, the windows combo is
 * refilled from Application.OpenForms, and the previously chosen form is kept selected. Choosing a
 * form fills the controls combo with that form's control tree. Choosing an entry there loads its
 * object into the property grid. Several buttons and the two fill panels open the runtime styling
 * editor, and the conversation control gets sample messages when the window is first shown.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using caltaVan.Forms;
using caltaVan.UI.Main;

namespace caltaVan.UI.DebugTools
{
	public class TestControlsLook : OnDemandLayoutForm
	{
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Constructed with the components container, so the Dispose override releases it along
		/// with the other components.
		/// </summary>
		private Infragistics.Win.AppStyling.Runtime.AppStylistRuntime appStylistRuntime1;
		private Infragistics.Win.Misc.UltraPanel ultraPanel2;
		private System.Windows.Forms.TextBox textBox1;
		private Infragistics.Win.Misc.UltraPanel ultraPanel1;
		private Infragistics.Win.Misc.UltraButton ultraButton2;
		private System.Windows.Forms.RadioButton radioButton1;
		private Infragistics.Win.Misc.UltraButton ultraButton1;
		private System.Windows.Forms.ProgressBar progressBar1;
		private Infragistics.Win.FormattedLinkLabel.UltraFormattedTextEditor ultraFormattedTextEditor1;
		private System.Windows.Forms.NumericUpDown numericUpDown1;
		private Infragistics.Win.Misc.UltraDropDownButton ultraDropDownButton1;
		private System.Windows.Forms.ListBox listBox1;
		private Infragistics.Win.Misc.UltraGroupBox ultraGroupBox1;
		private Infragistics.Win.UltraWinEditors.UltraCheckEditor ultraCheckEditor1;
		private Infragistics.Win.Misc.UltraLabel ultraLabel1;
		private System.Windows.Forms.Label label1;
		private Infragistics.Win.UltraWinEditors.UltraTextEditor ultraTextEditor1;
		private System.Windows.Forms.ComboBox comboBox1;
		private Infragistics.Win.UltraWinEditors.UltraOptionSet ultraOptionSet1;
		private System.Windows.Forms.CheckedListBox checkedListBox1;
		private Infragistics.Win.UltraWinEditors.UltraFontNameEditor ultraFontNameEditor1;
		private Infragistics.Win.Misc.UltraButton button2;
		private Infragistics.Win.UltraWinEditors.UltraDateTimeEditor ultraDateTimeEditor1;
		private System.Windows.Forms.CheckBox checkBox1;
		private Infragistics.Win.UltraWinEditors.UltraCurrencyEditor ultraCurrencyEditor1;
		private Infragistics.Win.Misc.UltraButton button1;
		private Infragistics.Win.UltraWinEditors.UltraComboEditor ultraComboEditor1;
		private Infragistics.Win.UltraWinMaskedEdit.UltraMaskedEdit ultraMaskedEdit1;
		private Infragistics.Win.UltraWinEditors.UltraColorPicker ultraColorPicker1;
		private Infragistics.Win.UltraWinEditors.UltraRadioButton ultraRadioButton1;
		private Infragistics.Win.UltraWinTabControl.UltraTabControl ultraTabControl1;
		private Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage ultraTabSharedControlsPage2;
		private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl1;
		private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl2;
		private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl3;
		private Infragistics.Win.UltraWinEditors.UltraTrackBar ultraTrackBar1;
		private Infragistics.Win.UltraWinTabControl.UltraTabStripControl ultraTabStripControl1;
		private Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage ultraTabSharedControlsPage1;
		private Infragistics.Win.UltraWinEditors.UltraWinCalc.UltraCalculatorDropDown ultraCalculatorDropDown1;
		private Infragistics.Win.Misc.UltraLabel ultraLabel2;
		private Infragistics.Win.UltraWinGrid.UltraCombo ultraCombo1;
		private Infragistics.Win.UltraWinTree.UltraTree ultraTree1;
		private Infragistics.Win.UltraWinGrid.UltraGrid ultraGrid1;
		private Infragistics.Win.UltraWinProgressBar.UltraProgressBar ultraProgressBar1;
		private Infragistics.Win.UltraWinStatusBar.UltraStatusBar ultraStatusBar1;
        private Infragistics.Win.Misc.UltraSplitter ultraSplitter1;
        private Infragistics.Win.Misc.UltraPanel ultraPanel3;
        private System.Windows.Forms.PropertyGrid propertyGrid1;
		/// <summary>
		/// Each item's DataValue is an open Form, and its display text is the form's type name.
		/// </summary>
		private Infragistics.Win.UltraWinEditors.UltraComboEditor comboWindows;
		/// <summary>
		/// Each item's DataValue is a control, a ToolbarsManager or a visual object's Object, and
		/// its display text is a dot-prefixed path.
		/// </summary>
		private Infragistics.Win.UltraWinEditors.UltraComboEditor comboControls;
		private Infragistics.Win.FormattedLinkLabel.UltraFormattedLinkLabel ultraFormattedLinkLabel1;
		private RalvoLio.RalreTor.ConversationControl conversationControl1;

		/// <summary>
		/// SaveDefaultSettings runs after both InitializeComponent and the Location reset, so
		/// whatever it records reflects those final values.
		/// </summary>
		public TestControlsLook() : base(SettingsUtilityTools.FormTypeEnum.TestControls)
		{
			// This must be first thing before initialize component
			this.Visible = false;	
			
			InitializeComponent();

			// This is required because some coder things modify initial value for Location.
			// There was no way to see where it was happening.  If we don't like this location
			// the user can set it.  On screen load and next frame is when this begins to restore.
			Location = new System.Drawing.Point( 0, 0 );

			//
			// This must be last call of constructor after all those changes and stuff.
			// Even after InitializeComponent() which sets all the defaults.
			//
			SaveDefaultSettings();
		}

		/// <summary>
		/// Shared handler wired to ultraButton1, ultraButton2, button1, button2 and the DoubleClick
		/// of BaseForm_Fill_Panel and ultraPanel2. Passing this as the form lets the editor restyle
		/// this window too.
		/// </summary>
		private void ultraButton1_Click( object sender, EventArgs e )
		{
			// Style this form as well - so don't need to restart program to set design colors
			appStylistRuntime1.ShowRuntimeApplicationStylingEditor(this, "Designer");
		}

        /// <summary>
        /// The messages are added here instead of in the constructor, so they are added when the
        /// window is shown rather than at construction.
        /// </summary>
        private void TestControlsLook_Shown( object sender, EventArgs e )
        {
			InitializeConversationControl();
        }

		private void InitializeConversationControl()
		{
			// Timestamps are offsets from the current time (0, 55, 90, 123 and 205 seconds), so
			// the messages stay in order. The last argument is false for CLIENT001 and true for
			// AGENT001.
			conversationControl1.AddMessage("CLIENT001", DateTime.Now,"Could I get some help on using this new feature?", false);
			conversationControl1.AddMessage("AGENT001", DateTime.Now.AddSeconds(55),"Sure, what's the problem?", true);
			// The embedded \r\n, tabs and spaces are part of the message text and are passed
			// through unchanged.
			conversationControl1.AddMessage("CLIENT001", DateTime.Now.AddSeconds(90), "I'm not sure how to his it. In the previous version, I would click on the fetch button and then was \r\n\t\t\t\t\t\t\t\t\t\t\table to see the proper prices. After that, I would just send the order or change a few order parameters before sending it. This\r\n                                            time, I get this error \"ensure that you have proper data\".", false);

			conversationControl1.AddMessage("AGENT001", DateTime.Now.AddSeconds(123),"Let me investigate.", true);

			conversationControl1.AddMessage("AGENT001", DateTime.Now.AddSeconds(205), "Ok, we just fixed something on our side, please try again!", true);
		}

        /// <summary>
        /// Pre-order, depth-first walk that adds one more dot to the prefix per nesting level. For
        /// example, a form's direct child "ultraPanel2" is listed as "ultraPanel2", and a control
        /// inside it as ".name". An empty Name falls back to the type's full name.
        /// </summary>
        private void RecurseAddControls( Control parent, string pre )
        {
            foreach (Control c in parent.Controls)
            {
                this.comboControls.Items.Add(c, pre + ( String.IsNullOrEmpty( c.Name ) ? c.GetType().FullName : c.Name ));

                RecurseAddControls( c, pre + "." );

                // Do we have pages or other visual object lists
                IVisualObjectList visualObjectList = c as IVisualObjectList;

                // Visual objects are added after the control's descendants, use the control's own
                // prefix rather than a deeper one, and are not walked further.
                if( visualObjectList != null )
                {
                    foreach (VisualObject visualObject in visualObjectList.VisualObjects)
                    {
                        this.comboControls.Items.Add(visualObject.Object, pre + visualObject.Name);
                    }
                }
            }
        }

        /// <summary>
        /// The controls list is cleared only when a window is selected. If the selected DataValue
        /// is not a Control, the list stays empty.
        /// </summary>
        private void comboWindows_SelectionChanged(object sender, EventArgs e)
        {
            if (this.comboWindows.SelectedItem != null)
            {
                // REFRESH THE CONTROLS COMBO
                this.comboControls.Items.Clear();

                Control selected = this.comboWindows.SelectedItem.DataValue as Control;

                if( selected != null )
                {
                    // do we have a form
                    BaseForm baseForm = selected as BaseForm;

                    // A BaseForm or BaseMain gets pseudo-entries for itself and its
                    // ToolbarsManager ahead of its children. BaseMain is tested only when the
                    // selection is not a BaseForm. Any other form is not listed itself, only its
                    // descendants.
                    if (baseForm != null)
                    {
                        this.comboControls.Items.Add(baseForm, "*This Window*");
                        this.comboControls.Items.Add(baseForm.ToolbarsManager, "*Toolbars*");
                    }
                    else
                    {
                        BaseMain baseMain = selected as BaseMain;

                        if (baseMain != null)
                        {
                            this.comboControls.Items.Add(baseMain, "*Main Form*");
                            this.comboControls.Items.Add(baseMain.ToolbarsManager, "*Toolbars*");
                        }
                    }

                    RecurseAddControls( selected, String.Empty );
                }
            }
        }

        /// <summary>
        /// If SelectedItem is null, for example right after the list is cleared, the dereference
        /// throws. The empty catch then leaves the property grid showing the previous object.
        /// </summary>
        private void comboControls_SelectionChanged(object sender, EventArgs e)
        {
            // Determine what user selected
            try
            {
                this.propertyGrid1.SelectedObject = this.comboControls.SelectedItem.DataValue;
            }
            catch
            {
                // do nothing
            }
        }

        /// <summary>
        /// In DesignMode nothing is forwarded. Otherwise the notification is passed on to the
        /// conversation control.
        /// </summary>
        public override void OnAfterSetColorsOnControls()
        {
            if( DesignMode )
            {
                return;
            }

			conversationControl1.OnAfterSetColorsOnControls();
 		}

        /// <summary>
        /// The list is rebuilt on every activation, so it reflects forms opened or closed since the
        /// last time. With no selection yet, previous is this window, so the first activation
        /// selects this form.
        /// </summary>
        private void TestControlsLook_Activated(object sender, EventArgs e)
        {
            object previous = this.comboWindows.SelectedItem == null ? this : this.comboWindows.SelectedItem.DataValue;

            Infragistics.Win.ValueListItem newSelected = null;

            // reload the windows
            this.comboWindows.Items.Clear();

            foreach (Form f in System.Windows.Forms.Application.OpenForms)
            {
                Infragistics.Win.ValueListItem item = this.comboWindows.Items.Add(f, f.GetType().Name);

                // Reference comparison of the form objects. If the previous form has since closed,
                // no item matches and the fallback below picks the first open form.
                if (f == previous)
                {
                    newSelected = item;
                }
            }

            if( newSelected != null )
            {
                this.comboWindows.SelectedItem = newSelected;
            }
            else
            {
                this.comboWindows.SelectedIndex = 0;
            }
        }

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Managed components are released only when disposing is true. The base call always
			// runs so the base form can release its own resources.
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TestControlsLook));
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.ValueListItem valueListItem1 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.ValueListItem valueListItem2 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.ValueListItem valueListItem3 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.ValueListItem valueListItem4 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.ValueListItem valueListItem5 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.ValueListItem valueListItem6 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.ValueListItem valueListItem7 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.ValueListItem valueListItem8 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.ValueListItem valueListItem9 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.ValueListItem valueListItem10 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.ValueListItem valueListItem11 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.ValueListItem valueListItem12 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.ValueListItem valueListItem13 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.UltraWinTabControl.UltraTab tab1 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab tab2 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab tab3 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab tab1_2 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab tab2_2 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab tab3_2 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance7 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance8 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance9 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance10 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance11 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance12 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance13 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance14 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance15 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance16 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance17 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance18 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance19 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance20 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance21 = new Infragistics.Win.Appearance();
            ultraTabPageControl1 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            ultraTabPageControl2 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            ultraTabPageControl3 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            appStylistRuntime1 = new Infragistics.Win.AppStyling.Runtime.AppStylistRuntime(components);
            ultraPanel3 = new Infragistics.Win.Misc.UltraPanel();
            propertyGrid1 = new PropertyGrid();
            comboControls = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
            comboWindows = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
            ultraSplitter1 = new Infragistics.Win.Misc.UltraSplitter();
            ultraStatusBar1 = new Infragistics.Win.UltraWinStatusBar.UltraStatusBar();
            ultraPanel2 = new Infragistics.Win.Misc.UltraPanel();
            conversationControl1 = new RalvoLio.RalreTor.ConversationControl();
            ultraFormattedLinkLabel1 = new Infragistics.Win.FormattedLinkLabel.UltraFormattedLinkLabel();
            textBox1 = new TextBox();
            ultraPanel1 = new Infragistics.Win.Misc.UltraPanel();
            ultraButton2 = new Infragistics.Win.Misc.UltraButton();
            radioButton1 = new RadioButton();
            ultraButton1 = new Infragistics.Win.Misc.UltraButton();
            progressBar1 = new ProgressBar();
            ultraFormattedTextEditor1 = new Infragistics.Win.FormattedLinkLabel.UltraFormattedTextEditor();
            numericUpDown1 = new NumericUpDown();
            ultraDropDownButton1 = new Infragistics.Win.Misc.UltraDropDownButton();
            listBox1 = new ListBox();
            ultraGroupBox1 = new Infragistics.Win.Misc.UltraGroupBox();
            ultraCheckEditor1 = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            ultraLabel1 = new Infragistics.Win.Misc.UltraLabel();
            label1 = new Label();
            ultraTextEditor1 = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            comboBox1 = new ComboBox();
            ultraOptionSet1 = new Infragistics.Win.UltraWinEditors.UltraOptionSet();
            checkedListBox1 = new CheckedListBox();
            ultraFontNameEditor1 = new Infragistics.Win.UltraWinEditors.UltraFontNameEditor();
            button2 = new Infragistics.Win.Misc.UltraButton();
            ultraDateTimeEditor1 = new Infragistics.Win.UltraWinEditors.UltraDateTimeEditor();
            checkBox1 = new CheckBox();
            ultraCurrencyEditor1 = new Infragistics.Win.UltraWinEditors.UltraCurrencyEditor();
            button1 = new Infragistics.Win.Misc.UltraButton();
            ultraComboEditor1 = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
            ultraMaskedEdit1 = new Infragistics.Win.UltraWinMaskedEdit.UltraMaskedEdit();
            ultraColorPicker1 = new Infragistics.Win.UltraWinEditors.UltraColorPicker();
            ultraRadioButton1 = new Infragistics.Win.UltraWinEditors.UltraRadioButton();
            ultraTabControl1 = new Infragistics.Win.UltraWinTabControl.UltraTabControl();
            ultraTabSharedControlsPage2 = new Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage();
            ultraTrackBar1 = new Infragistics.Win.UltraWinEditors.UltraTrackBar();
            ultraTabStripControl1 = new Infragistics.Win.UltraWinTabControl.UltraTabStripControl();
            ultraTabSharedControlsPage1 = new Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage();
            ultraCalculatorDropDown1 = new Infragistics.Win.UltraWinEditors.UltraWinCalc.UltraCalculatorDropDown();
            ultraLabel2 = new Infragistics.Win.Misc.UltraLabel();
            ultraCombo1 = new Infragistics.Win.UltraWinGrid.UltraCombo();
            ultraTree1 = new Infragistics.Win.UltraWinTree.UltraTree();
            ultraGrid1 = new Infragistics.Win.UltraWinGrid.UltraGrid();
            ultraProgressBar1 = new Infragistics.Win.UltraWinProgressBar.UltraProgressBar();
            BaseForm_Fill_Panel.ClientArea.SuspendLayout();
            BaseForm_Fill_Panel.SuspendLayout();
            ultraPanel3.ClientArea.SuspendLayout();
            ultraPanel3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)comboControls).BeginInit();
            ((System.ComponentModel.ISupportInitialize)comboWindows).BeginInit();
            ((System.ComponentModel.ISupportInitialize)ultraStatusBar1).BeginInit();
            ultraPanel2.ClientArea.SuspendLayout();
            ultraPanel2.SuspendLayout();
            ultraPanel1.ClientArea.SuspendLayout();
            ultraPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)numericUpDown1).BeginInit();
            ((System.ComponentModel.ISupportInitialize)ultraGroupBox1).BeginInit();
            ultraGroupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)ultraCheckEditor1).BeginInit();
            ((System.ComponentModel.ISupportInitialize)ultraTextEditor1).BeginInit();
            ((System.ComponentModel.ISupportInitialize)ultraOptionSet1).BeginInit();
            ((System.ComponentModel.ISupportInitialize)ultraFontNameEditor1).BeginInit();
            ((System.ComponentModel.ISupportInitialize)ultraDateTimeEditor1).BeginInit();
            ((System.ComponentModel.ISupportInitialize)ultraCurrencyEditor1).BeginInit();
            ((System.ComponentModel.ISupportInitialize)ultraComboEditor1).BeginInit();
            ((System.ComponentModel.ISupportInitialize)ultraColorPicker1).BeginInit();
            ((System.ComponentModel.ISupportInitialize)ultraRadioButton1).BeginInit();
            ((System.ComponentModel.ISupportInitialize)ultraTabControl1).BeginInit();
            ultraTabControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)ultraTrackBar1).BeginInit();
            ((System.ComponentModel.ISupportInitialize)ultraTabStripControl1).BeginInit();
            ultraTabStripControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)ultraCalculatorDropDown1).BeginInit();
            ((System.ComponentModel.ISupportInitialize)ultraCombo1).BeginInit();
            ((System.ComponentModel.ISupportInitialize)ultraTree1).BeginInit();
            ((System.ComponentModel.ISupportInitialize)ultraGrid1).BeginInit();
            SuspendLayout();
            // 
            // BaseForm_Fill_Panel.ClientArea
            // 
            BaseForm_Fill_Panel.ClientArea.Controls.Add(ultraPanel2);
            BaseForm_Fill_Panel.ClientArea.Controls.Add(ultraStatusBar1);
            BaseForm_Fill_Panel.ClientArea.Controls.Add(ultraSplitter1);
            BaseForm_Fill_Panel.ClientArea.Controls.Add(ultraPanel3);
            BaseForm_Fill_Panel.Size = new Size(1425, 610);
            BaseForm_Fill_Panel.DoubleClick += ultraButton1_Click;
            // 
            // ultraTabPageControl1
            // 
            ultraTabPageControl1.Location = new Point(1, 23);
            ultraTabPageControl1.Name = "ultraTabPageControl1";
            ultraTabPageControl1.Size = new Size(308, 100);
            // 
            // ultraTabPageControl2
            // 
            ultraTabPageControl2.Location = new Point(-10000, -10000);
            ultraTabPageControl2.Name = "ultraTabPageControl2";
            ultraTabPageControl2.Size = new Size(308, 100);
            // 
            // ultraTabPageControl3
            // 
            ultraTabPageControl3.Location = new Point(-10000, -10000);
            ultraTabPageControl3.Name = "ultraTabPageControl3";
            ultraTabPageControl3.Size = new Size(308, 100);
            // 
            // ultraPanel3
            // 
            // 
            // ultraPanel3.ClientArea
            // 
            ultraPanel3.ClientArea.Controls.Add(propertyGrid1);
            ultraPanel3.ClientArea.Controls.Add(comboControls);
            ultraPanel3.ClientArea.Controls.Add(comboWindows);
            ultraPanel3.Dock = DockStyle.Left;
            ultraPanel3.Location = new Point(0, 0);
            ultraPanel3.Name = "ultraPanel3";
            ultraPanel3.Size = new Size(204, 610);
            ultraPanel3.TabIndex = 340;
            // 
            // propertyGrid1
            // 
            propertyGrid1.Dock = DockStyle.Fill;
            propertyGrid1.Location = new Point(0, 42);
            propertyGrid1.Name = "propertyGrid1";
            propertyGrid1.Size = new Size(204, 568);
            propertyGrid1.TabIndex = 0;
            // 
            // comboControls
            // 
            comboControls.Dock = DockStyle.Top;
            comboControls.Location = new Point(0, 21);
            comboControls.Name = "comboControls";
            comboControls.Size = new Size(204, 21);
            comboControls.TabIndex = 2;
            comboControls.SelectionChanged += comboControls_SelectionChanged;
            // 
            // comboWindows
            // 
            comboWindows.Dock = DockStyle.Top;
            comboWindows.Location = new Point(0, 0);
            comboWindows.Name = "comboWindows";
            comboWindows.Size = new Size(204, 21);
            comboWindows.TabIndex = 1;
            comboWindows.SelectionChanged += comboWindows_SelectionChanged;
            // 
            // ultraSplitter1
            // 
            ultraSplitter1.Location = new Point(204, 0);
            ultraSplitter1.Name = "ultraSplitter1";
            ultraSplitter1.RestoreExtent = 2147483647;
            ultraSplitter1.Size = new Size(6, 610);
            ultraSplitter1.TabIndex = 341;
            // 
            // ultraStatusBar1
            // 
            ultraStatusBar1.Location = new Point(210, 587);
            ultraStatusBar1.Name = "ultraStatusBar1";
            ultraStatusBar1.Size = new Size(1215, 23);
            ultraStatusBar1.TabIndex = 342;
            ultraStatusBar1.Text = "ultraStatusBar1";
            // 
            // ultraPanel2
            // 
            // 
            // ultraPanel2.ClientArea
            // 
            ultraPanel2.ClientArea.Controls.Add(conversationControl1);
            ultraPanel2.ClientArea.Controls.Add(ultraFormattedLinkLabel1);
            ultraPanel2.ClientArea.Controls.Add(textBox1);
            ultraPanel2.ClientArea.Controls.Add(ultraPanel1);
            ultraPanel2.ClientArea.Controls.Add(radioButton1);
            ultraPanel2.ClientArea.Controls.Add(ultraButton1);
            ultraPanel2.ClientArea.Controls.Add(progressBar1);
            ultraPanel2.ClientArea.Controls.Add(ultraFormattedTextEditor1);
            ultraPanel2.ClientArea.Controls.Add(numericUpDown1);
            ultraPanel2.ClientArea.Controls.Add(ultraDropDownButton1);
            ultraPanel2.ClientArea.Controls.Add(listBox1);
            ultraPanel2.ClientArea.Controls.Add(ultraGroupBox1);
            ultraPanel2.ClientArea.Controls.Add(label1);
            ultraPanel2.ClientArea.Controls.Add(ultraTextEditor1);
            ultraPanel2.ClientArea.Controls.Add(comboBox1);
            ultraPanel2.ClientArea.Controls.Add(ultraOptionSet1);
            ultraPanel2.ClientArea.Controls.Add(checkedListBox1);
            ultraPanel2.ClientArea.Controls.Add(ultraFontNameEditor1);
            ultraPanel2.ClientArea.Controls.Add(button2);
            ultraPanel2.ClientArea.Controls.Add(ultraDateTimeEditor1);
            ultraPanel2.ClientArea.Controls.Add(checkBox1);
            ultraPanel2.ClientArea.Controls.Add(ultraCurrencyEditor1);
            ultraPanel2.ClientArea.Controls.Add(button1);
            ultraPanel2.ClientArea.Controls.Add(ultraComboEditor1);
            ultraPanel2.ClientArea.Controls.Add(ultraMaskedEdit1);
            ultraPanel2.ClientArea.Controls.Add(ultraColorPicker1);
            ultraPanel2.ClientArea.Controls.Add(ultraRadioButton1);
            ultraPanel2.ClientArea.Controls.Add(ultraTabControl1);
            ultraPanel2.ClientArea.Controls.Add(ultraTrackBar1);
            ultraPanel2.ClientArea.Controls.Add(ultraTabStripControl1);
            ultraPanel2.ClientArea.Controls.Add(ultraCalculatorDropDown1);
            ultraPanel2.ClientArea.Controls.Add(ultraLabel2);
            ultraPanel2.ClientArea.Controls.Add(ultraCombo1);
            ultraPanel2.ClientArea.Controls.Add(ultraTree1);
            ultraPanel2.ClientArea.Controls.Add(ultraGrid1);
            ultraPanel2.ClientArea.Controls.Add(ultraProgressBar1);
            ultraPanel2.Dock = DockStyle.Fill;
            ultraPanel2.Location = new Point(210, 0);
            ultraPanel2.Name = "ultraPanel2";
            ultraPanel2.Size = new Size(1215, 587);
            ultraPanel2.TabIndex = 343;
            ultraPanel2.DoubleClick += ultraButton1_Click;
            // 
            // conversationControl1
            // 
            conversationControl1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            conversationControl1.Location = new Point(873, 159);
            conversationControl1.Name = "conversationControl1";
            conversationControl1.Size = new Size(310, 394);
            conversationControl1.TabIndex = 340;
            // 
            // ultraFormattedLinkLabel1
            // 
            ultraFormattedLinkLabel1.Location = new Point(434, 436);
            ultraFormattedLinkLabel1.Name = "ultraFormattedLinkLabel1";
            ultraFormattedLinkLabel1.Size = new Size(235, 144);
            ultraFormattedLinkLabel1.TabIndex = 339;
            ultraFormattedLinkLabel1.TabStop = true;
            ultraFormattedLinkLabel1.Value = resources.GetString("ultraFormattedLinkLabel1.Value");
            // 
            // textBox1
            // 
            textBox1.Location = new Point(902, 123);
            textBox1.Name = "textBox1";
            textBox1.Size = new Size(100, 20);
            textBox1.TabIndex = 338;
            // 
            // ultraPanel1
            // 
            // 
            // ultraPanel1.ClientArea
            // 
            ultraPanel1.ClientArea.Controls.Add(ultraButton2);
            ultraPanel1.Location = new Point(94, 3);
            ultraPanel1.Name = "ultraPanel1";
            ultraPanel1.Size = new Size(84, 46);
            ultraPanel1.TabIndex = 304;
            // 
            // ultraButton2
            // 
            ultraButton2.Location = new Point(6, 14);
            ultraButton2.Name = "ultraButton2";
            ultraButton2.Size = new Size(75, 23);
            ultraButton2.TabIndex = 0;
            ultraButton2.Text = "ButtonInUltraPanel";
            ultraButton2.Click += ultraButton1_Click;
            // 
            // radioButton1
            // 
            radioButton1.AutoSize = true;
            radioButton1.Location = new Point(904, 85);
            radioButton1.Name = "radioButton1";
            radioButton1.Size = new Size(85, 17);
            radioButton1.TabIndex = 337;
            radioButton1.TabStop = true;
            radioButton1.Text = "radioButton1";
            radioButton1.UseVisualStyleBackColor = true;
            // 
            // ultraButton1
            // 
            appearance1.BorderColor = Color.Red;
            ultraButton1.Appearance = appearance1;
            ultraButton1.ButtonStyle = Infragistics.Win.UIElementButtonStyle.Button;
            ultraButton1.Location = new Point(13, 19);
            ultraButton1.Name = "ultraButton1";
            ultraButton1.Size = new Size(75, 23);
            ultraButton1.TabIndex = 303;
            ultraButton1.Text = "ultraButton1";
            ultraButton1.Click += ultraButton1_Click;
            // 
            // progressBar1
            // 
            progressBar1.Location = new Point(889, 25);
            progressBar1.Name = "progressBar1";
            progressBar1.Size = new Size(169, 23);
            progressBar1.TabIndex = 336;
            progressBar1.Value = 50;
            // 
            // ultraFormattedTextEditor1
            // 
            ultraFormattedTextEditor1.Location = new Point(13, 73);
            ultraFormattedTextEditor1.Name = "ultraFormattedTextEditor1";
            ultraFormattedTextEditor1.Size = new Size(164, 23);
            ultraFormattedTextEditor1.TabIndex = 305;
            ultraFormattedTextEditor1.Value = "ultraFormattedTextEditor1";
            // 
            // numericUpDown1
            // 
            numericUpDown1.Location = new Point(728, 506);
            numericUpDown1.Name = "numericUpDown1";
            numericUpDown1.Size = new Size(120, 20);
            numericUpDown1.TabIndex = 335;
            // 
            // ultraDropDownButton1
            // 
            ultraDropDownButton1.Location = new Point(13, 123);
            ultraDropDownButton1.Name = "ultraDropDownButton1";
            ultraDropDownButton1.Size = new Size(144, 28);
            ultraDropDownButton1.TabIndex = 306;
            ultraDropDownButton1.Text = "ultraDropDownButton1";
            // 
            // listBox1
            // 
            listBox1.FormattingEnabled = true;
            listBox1.Location = new Point(736, 386);
            listBox1.Name = "listBox1";
            listBox1.Size = new Size(120, 95);
            listBox1.TabIndex = 334;
            // 
            // ultraGroupBox1
            // 
            ultraGroupBox1.Controls.Add(ultraCheckEditor1);
            ultraGroupBox1.Controls.Add(ultraLabel1);
            ultraGroupBox1.Location = new Point(13, 292);
            ultraGroupBox1.Name = "ultraGroupBox1";
            ultraGroupBox1.Size = new Size(185, 110);
            ultraGroupBox1.TabIndex = 308;
            ultraGroupBox1.Text = "ultraGroupBox1";
            // 
            // ultraCheckEditor1
            // 
            ultraCheckEditor1.Location = new Point(6, 67);
            ultraCheckEditor1.Name = "ultraCheckEditor1";
            ultraCheckEditor1.Size = new Size(120, 20);
            ultraCheckEditor1.TabIndex = 1;
            ultraCheckEditor1.Text = "ultraCheckEditor1";
            // 
            // ultraLabel1
            // 
            ultraLabel1.Location = new Point(17, 38);
            ultraLabel1.Name = "ultraLabel1";
            ultraLabel1.Size = new Size(100, 23);
            ultraLabel1.TabIndex = 0;
            ultraLabel1.Text = "ultraLabel1";
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Location = new Point(735, 347);
            label1.Name = "label1";
            label1.Size = new Size(35, 13);
            label1.TabIndex = 333;
            label1.Text = "label1";
            // 
            // ultraTextEditor1
            // 
            ultraTextEditor1.Location = new Point(11, 421);
            ultraTextEditor1.Name = "ultraTextEditor1";
            ultraTextEditor1.Size = new Size(187, 21);
            ultraTextEditor1.TabIndex = 309;
            ultraTextEditor1.Text = "UltraTextEditor";
            // 
            // comboBox1
            // 
            comboBox1.FormattingEnabled = true;
            comboBox1.Location = new Point(730, 307);
            comboBox1.Name = "comboBox1";
            comboBox1.Size = new Size(137, 21);
            comboBox1.TabIndex = 332;
            // 
            // ultraOptionSet1
            // 
            valueListItem1.DataValue = "Default Item";
            valueListItem1.DisplayText = "Default Item";
            valueListItem2.DataValue = "ValueListItem1";
            valueListItem3.DataValue = "ValueListItem2";
            valueListItem4.DataValue = "ValueListItem3";
            valueListItem5.DataValue = "ValueListItem4";
            ultraOptionSet1.Items.AddRange(new Infragistics.Win.ValueListItem[] { valueListItem1, valueListItem2, valueListItem3, valueListItem4, valueListItem5 });
            ultraOptionSet1.Location = new Point(13, 461);
            ultraOptionSet1.Name = "ultraOptionSet1";
            ultraOptionSet1.Size = new Size(185, 92);
            ultraOptionSet1.TabIndex = 310;
            // 
            // checkedListBox1
            // 
            checkedListBox1.FormattingEnabled = true;
            checkedListBox1.Items.AddRange(new object[] { "Addd", "ASASAS", "ERER" });
            checkedListBox1.Location = new Point(747, 180);
            checkedListBox1.Name = "checkedListBox1";
            checkedListBox1.Size = new Size(120, 94);
            checkedListBox1.TabIndex = 331;
            // 
            // ultraFontNameEditor1
            // 
            ultraFontNameEditor1.Location = new Point(11, 559);
            ultraFontNameEditor1.Name = "ultraFontNameEditor1";
            ultraFontNameEditor1.Size = new Size(187, 21);
            ultraFontNameEditor1.TabIndex = 311;
            // 
            // button2
            // 
            button2.Location = new Point(733, 63);
            button2.Name = "button2";
            button2.Size = new Size(115, 30);
            button2.TabIndex = 330;
            button2.Text = "button2";
            button2.Click += ultraButton1_Click;
            // 
            // ultraDateTimeEditor1
            // 
            ultraDateTimeEditor1.Location = new Point(204, 19);
            ultraDateTimeEditor1.Name = "ultraDateTimeEditor1";
            ultraDateTimeEditor1.Size = new Size(144, 21);
            ultraDateTimeEditor1.TabIndex = 312;
            // 
            // checkBox1
            // 
            checkBox1.AutoSize = true;
            checkBox1.Location = new Point(733, 133);
            checkBox1.Name = "checkBox1";
            checkBox1.Size = new Size(80, 17);
            checkBox1.TabIndex = 329;
            checkBox1.Text = "checkBox1";
            checkBox1.UseVisualStyleBackColor = true;
            // 
            // ultraCurrencyEditor1
            // 
            ultraCurrencyEditor1.Location = new Point(204, 49);
            ultraCurrencyEditor1.Name = "ultraCurrencyEditor1";
            ultraCurrencyEditor1.Size = new Size(144, 21);
            ultraCurrencyEditor1.TabIndex = 313;
            // 
            // button1
            // 
            button1.Location = new Point(733, 19);
            button1.Name = "button1";
            button1.Size = new Size(115, 30);
            button1.TabIndex = 328;
            button1.Text = "button1";
            button1.Click += ultraButton1_Click;
            // 
            // ultraComboEditor1
            // 
            valueListItem6.DataValue = "ValueListItem0";
            valueListItem7.DataValue = "ValueListItem1";
            valueListItem8.DataValue = "ValueListItem2";
            valueListItem9.DataValue = "ValueListItem3";
            valueListItem10.DataValue = "ValueListItem4";
            valueListItem11.DataValue = "ValueListItem5";
            valueListItem12.DataValue = "ValueListItem6";
            valueListItem13.DataValue = "ValueListItem7";
            ultraComboEditor1.Items.AddRange(new Infragistics.Win.ValueListItem[] { valueListItem6, valueListItem7, valueListItem8, valueListItem9, valueListItem10, valueListItem11, valueListItem12, valueListItem13 });
            ultraComboEditor1.Location = new Point(204, 91);
            ultraComboEditor1.Name = "ultraComboEditor1";
            ultraComboEditor1.Size = new Size(144, 21);
            ultraComboEditor1.TabIndex = 314;
            // 
            // ultraMaskedEdit1
            // 
            ultraMaskedEdit1.Location = new Point(396, 392);
            ultraMaskedEdit1.Name = "ultraMaskedEdit1";
            ultraMaskedEdit1.NonAutoSizeHeight = 20;
            ultraMaskedEdit1.Size = new Size(142, 20);
            ultraMaskedEdit1.TabIndex = 327;
            ultraMaskedEdit1.Text = "ultraMaskedEdit1";
            // 
            // ultraColorPicker1
            // 
            ultraColorPicker1.Color = Color.Red;
            ultraColorPicker1.Location = new Point(204, 130);
            ultraColorPicker1.Name = "ultraColorPicker1";
            ultraColorPicker1.Size = new Size(144, 21);
            ultraColorPicker1.TabIndex = 315;
            ultraColorPicker1.Text = "Red";
            // 
            // ultraRadioButton1
            // 
            ultraRadioButton1.Location = new Point(226, 200);
            ultraRadioButton1.Name = "ultraRadioButton1";
            ultraRadioButton1.Size = new Size(144, 47);
            ultraRadioButton1.TabIndex = 316;
            ultraRadioButton1.Text = "ultraRadioButton1";
            // 
            // ultraTabControl1
            // 
            ultraTabControl1.Controls.Add(ultraTabSharedControlsPage2);
            ultraTabControl1.Controls.Add(ultraTabPageControl1);
            ultraTabControl1.Controls.Add(ultraTabPageControl2);
            ultraTabControl1.Controls.Add(ultraTabPageControl3);
            ultraTabControl1.Location = new Point(395, 253);
            ultraTabControl1.Name = "ultraTabControl1";
            ultraTabControl1.SharedControlsPage = ultraTabSharedControlsPage2;
            ultraTabControl1.Size = new Size(312, 126);
            ultraTabControl1.TabIndex = 325;
            tab1.TabPage = ultraTabPageControl1;
            tab1.Text = "tab1";
            tab2.TabPage = ultraTabPageControl2;
            tab2.Text = "tab2";
            tab3.TabPage = ultraTabPageControl3;
            tab3.Text = "tab3";
            ultraTabControl1.Tabs.AddRange(new Infragistics.Win.UltraWinTabControl.UltraTab[] { tab1, tab2, tab3 });
            // 
            // ultraTabSharedControlsPage2
            // 
            ultraTabSharedControlsPage2.Location = new Point(-10000, -10000);
            ultraTabSharedControlsPage2.Name = "ultraTabSharedControlsPage2";
            ultraTabSharedControlsPage2.Size = new Size(308, 100);
            // 
            // ultraTrackBar1
            // 
            ultraTrackBar1.Location = new Point(228, 269);
            ultraTrackBar1.Name = "ultraTrackBar1";
            ultraTrackBar1.Size = new Size(150, 29);
            ultraTrackBar1.TabIndex = 317;
            // 
            // ultraTabStripControl1
            // 
            ultraTabStripControl1.Controls.Add(ultraTabSharedControlsPage1);
            ultraTabStripControl1.Location = new Point(394, 186);
            ultraTabStripControl1.Name = "ultraTabStripControl1";
            ultraTabStripControl1.SharedControlsPage = ultraTabSharedControlsPage1;
            ultraTabStripControl1.Size = new Size(316, 45);
            ultraTabStripControl1.TabIndex = 324;
            tab1_2.Text = "tab1";
            tab2_2.Text = "tab2";
            tab3_2.Text = "tab3";
            ultraTabStripControl1.Tabs.AddRange(new Infragistics.Win.UltraWinTabControl.UltraTab[] { tab1_2, tab2_2, tab3_2 });
            // 
            // ultraTabSharedControlsPage1
            // 
            ultraTabSharedControlsPage1.Location = new Point(1, 23);
            ultraTabSharedControlsPage1.Name = "ultraTabSharedControlsPage1";
            ultraTabSharedControlsPage1.Size = new Size(312, 19);
            // 
            // ultraCalculatorDropDown1
            // 
            ultraCalculatorDropDown1.Location = new Point(226, 308);
            ultraCalculatorDropDown1.Name = "ultraCalculatorDropDown1";
            ultraCalculatorDropDown1.Size = new Size(144, 21);
            ultraCalculatorDropDown1.TabIndex = 318;
            ultraCalculatorDropDown1.Text = "ultraCalculatorDropDown1";
            // 
            // ultraLabel2
            // 
            ultraLabel2.Location = new Point(209, 425);
            ultraLabel2.Name = "ultraLabel2";
            ultraLabel2.Size = new Size(100, 23);
            ultraLabel2.TabIndex = 323;
            ultraLabel2.Text = "UltraTree Below";
            // 
            // ultraCombo1
            // 
            appearance2.BackColor = SystemColors.Window;
            appearance2.BorderColor = SystemColors.InactiveCaption;
            ultraCombo1.DisplayLayout.Appearance = appearance2;
            ultraCombo1.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            ultraCombo1.DisplayLayout.CaptionVisible = Infragistics.Win.DefaultableBoolean.False;
            appearance3.BackColor = SystemColors.ActiveBorder;
            appearance3.BackColor2 = SystemColors.ControlDark;
            appearance3.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance3.BorderColor = SystemColors.Window;
            ultraCombo1.DisplayLayout.GroupByBox.Appearance = appearance3;
            appearance4.ForeColor = SystemColors.GrayText;
            ultraCombo1.DisplayLayout.GroupByBox.BandLabelAppearance = appearance4;
            ultraCombo1.DisplayLayout.GroupByBox.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            appearance5.BackColor = SystemColors.ControlLightLight;
            appearance5.BackColor2 = SystemColors.Control;
            appearance5.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
            appearance5.ForeColor = SystemColors.GrayText;
            ultraCombo1.DisplayLayout.GroupByBox.PromptAppearance = appearance5;
            ultraCombo1.DisplayLayout.MaxColScrollRegions = 1;
            ultraCombo1.DisplayLayout.MaxRowScrollRegions = 1;
            appearance6.BackColor = SystemColors.Window;
            appearance6.ForeColor = SystemColors.ControlText;
            ultraCombo1.DisplayLayout.Override.ActiveCellAppearance = appearance6;
            appearance7.BackColor = SystemColors.Highlight;
            appearance7.ForeColor = SystemColors.HighlightText;
            ultraCombo1.DisplayLayout.Override.ActiveRowAppearance = appearance7;
            ultraCombo1.DisplayLayout.Override.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.Dotted;
            ultraCombo1.DisplayLayout.Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.Dotted;
            appearance8.BackColor = SystemColors.Window;
            ultraCombo1.DisplayLayout.Override.CardAreaAppearance = appearance8;
            appearance9.BorderColor = Color.Silver;
            appearance9.TextTrimming = Infragistics.Win.TextTrimming.EllipsisCharacter;
            ultraCombo1.DisplayLayout.Override.CellAppearance = appearance9;
            ultraCombo1.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.EditAndSelectText;
            ultraCombo1.DisplayLayout.Override.CellPadding = 0;
            appearance10.BackColor = SystemColors.Control;
            appearance10.BackColor2 = SystemColors.ControlDark;
            appearance10.BackGradientAlignment = Infragistics.Win.GradientAlignment.Element;
            appearance10.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
            appearance10.BorderColor = SystemColors.Window;
            ultraCombo1.DisplayLayout.Override.GroupByRowAppearance = appearance10;
            appearance11.TextHAlignAsString = "Left";
            ultraCombo1.DisplayLayout.Override.HeaderAppearance = appearance11;
            ultraCombo1.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortMulti;
            ultraCombo1.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.False;
            appearance12.BackColor = SystemColors.ControlLight;
            ultraCombo1.DisplayLayout.Override.TemplateAddRowAppearance = appearance12;
            ultraCombo1.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
            ultraCombo1.DisplayLayout.ScrollStyle = Infragistics.Win.UltraWinGrid.ScrollStyle.Immediate;
            ultraCombo1.DisplayLayout.ViewStyleBand = Infragistics.Win.UltraWinGrid.ViewStyleBand.OutlookGroupBy;
            ultraCombo1.Location = new Point(226, 335);
            ultraCombo1.Name = "_montageColumnsSelector";
            ultraCombo1.Size = new Size(144, 22);
            ultraCombo1.TabIndex = 319;
            // 
            // ultraTree1
            // 
            ultraTree1.Location = new Point(209, 449);
            ultraTree1.Name = "ultraTree1";
            ultraTree1.Size = new Size(181, 138);
            ultraTree1.TabIndex = 322;
            // 
            // ultraGrid1
            // 
            appearance13.BackColor = SystemColors.Window;
            appearance13.BorderColor = SystemColors.InactiveCaption;
            ultraGrid1.DisplayLayout.Appearance = appearance13;
            ultraGrid1.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            ultraGrid1.DisplayLayout.CaptionVisible = Infragistics.Win.DefaultableBoolean.False;
            appearance14.BackColor = SystemColors.ActiveBorder;
            appearance14.BackColor2 = SystemColors.ControlDark;
            appearance14.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance14.BorderColor = SystemColors.Window;
            ultraGrid1.DisplayLayout.GroupByBox.Appearance = appearance14;
            appearance15.ForeColor = SystemColors.GrayText;
            ultraGrid1.DisplayLayout.GroupByBox.BandLabelAppearance = appearance15;
            ultraGrid1.DisplayLayout.GroupByBox.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            appearance16.BackColor = SystemColors.ControlLightLight;
            appearance16.BackColor2 = SystemColors.Control;
            appearance16.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
            appearance16.ForeColor = SystemColors.GrayText;
            ultraGrid1.DisplayLayout.GroupByBox.PromptAppearance = appearance16;
            ultraGrid1.DisplayLayout.MaxColScrollRegions = 1;
            ultraGrid1.DisplayLayout.MaxRowScrollRegions = 1;
            appearance17.BackColor = SystemColors.Window;
            appearance17.ForeColor = SystemColors.ControlText;
            ultraGrid1.DisplayLayout.Override.ActiveCellAppearance = appearance17;
            appearance18.BackColor = SystemColors.Highlight;
            appearance18.ForeColor = SystemColors.HighlightText;
            ultraGrid1.DisplayLayout.Override.ActiveRowAppearance = appearance18;
            ultraGrid1.DisplayLayout.Override.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.Dotted;
            ultraGrid1.DisplayLayout.Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.Dotted;
            appearance19.BackColor = SystemColors.Window;
            ultraGrid1.DisplayLayout.Override.CardAreaAppearance = appearance19;
            appearance20.BorderColor = Color.Silver;
            appearance20.TextTrimming = Infragistics.Win.TextTrimming.EllipsisCharacter;
            ultraGrid1.DisplayLayout.Override.CellAppearance = appearance20;
            ultraGrid1.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.EditAndSelectText;
            ultraGrid1.DisplayLayout.Override.CellPadding = 0;
            appearance21.TextHAlignAsString = "Left";
            ultraGrid1.DisplayLayout.Override.HeaderAppearance = appearance21;
            ultraGrid1.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortMulti;
            ultraGrid1.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.False;
            ultraGrid1.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
            ultraGrid1.DisplayLayout.ScrollStyle = Infragistics.Win.UltraWinGrid.ScrollStyle.Immediate;
            ultraGrid1.DisplayLayout.ViewStyleBand = Infragistics.Win.UltraWinGrid.ViewStyleBand.OutlookGroupBy;
            ultraGrid1.Location = new Point(394, 3);
            ultraGrid1.Name = "ultraGrid1";
            ultraGrid1.Size = new Size(316, 159);
            ultraGrid1.TabIndex = 320;
            ultraGrid1.Text = "ultraGrid1";
            // 
            // ultraProgressBar1
            // 
            ultraProgressBar1.Location = new Point(209, 389);
            ultraProgressBar1.Name = "ultraProgressBar1";
            ultraProgressBar1.Size = new Size(169, 23);
            ultraProgressBar1.TabIndex = 321;
            ultraProgressBar1.Text = "[Formatted]";
            ultraProgressBar1.Value = 50;
            // 
            // TestControlsLook
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(1441, 650);
            MinimizeBox = false;
            Name = "TestControlsLook";
            Text = "TestControlsLook";
            Activated += TestControlsLook_Activated;
            Shown += TestControlsLook_Shown;
            BaseForm_Fill_Panel.ClientArea.ResumeLayout(false);
            BaseForm_Fill_Panel.ResumeLayout(false);
            ultraPanel3.ClientArea.ResumeLayout(false);
            ultraPanel3.ClientArea.PerformLayout();
            ultraPanel3.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)comboControls).EndInit();
            ((System.ComponentModel.ISupportInitialize)comboWindows).EndInit();
            ((System.ComponentModel.ISupportInitialize)ultraStatusBar1).EndInit();
            ultraPanel2.ClientArea.ResumeLayout(false);
            ultraPanel2.ClientArea.PerformLayout();
            ultraPanel2.ResumeLayout(false);
            ultraPanel1.ClientArea.ResumeLayout(false);
            ultraPanel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)numericUpDown1).EndInit();
            ((System.ComponentModel.ISupportInitialize)ultraGroupBox1).EndInit();
            ultraGroupBox1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)ultraCheckEditor1).EndInit();
            ((System.ComponentModel.ISupportInitialize)ultraTextEditor1).EndInit();
            ((System.ComponentModel.ISupportInitialize)ultraOptionSet1).EndInit();
            ((System.ComponentModel.ISupportInitialize)ultraFontNameEditor1).EndInit();
            ((System.ComponentModel.ISupportInitialize)ultraDateTimeEditor1).EndInit();
            ((System.ComponentModel.ISupportInitialize)ultraCurrencyEditor1).EndInit();
            ((System.ComponentModel.ISupportInitialize)ultraComboEditor1).EndInit();
            ((System.ComponentModel.ISupportInitialize)ultraColorPicker1).EndInit();
            ((System.ComponentModel.ISupportInitialize)ultraRadioButton1).EndInit();
            ((System.ComponentModel.ISupportInitialize)ultraTabControl1).EndInit();
            ultraTabControl1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)ultraTrackBar1).EndInit();
            ((System.ComponentModel.ISupportInitialize)ultraTabStripControl1).EndInit();
            ultraTabStripControl1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)ultraCalculatorDropDown1).EndInit();
            ((System.ComponentModel.ISupportInitialize)ultraCombo1).EndInit();
            ((System.ComponentModel.ISupportInitialize)ultraTree1).EndInit();
            ((System.ComponentModel.ISupportInitialize)ultraGrid1).EndInit();
            ResumeLayout(false);
		}
		#endregion
	}
}
