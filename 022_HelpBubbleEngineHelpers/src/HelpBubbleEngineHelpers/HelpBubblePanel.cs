/*
 * Shows help text as one read-only formatted text block built from three parts. Setting Header,
 * Body or Footer wraps that text in fixed markup, stores the result in a private struct, and
 * redraws the editor from all three parts. At design time the panel keeps the key of its parent
 * tab equal to its own name. It gets that name from designer component-change notifications and
 * from its Load event. It also warns when it is placed outside a tab page or beside another panel,
 * and several editor events hold it at the page's top-left corner.
 */
using System;
using System.Data;
using System.Drawing;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

using System.Linq;

using Infragistics.Win;
using Infragistics.Win.FormattedLinkLabel;
using Infragistics.Win.FormattedLinkLabel.Design;


using Infragistics.Win.UltraWinTabControl;
using Infragistics.Shared;

using System.ComponentModel.Design.Serialization;
using System.ComponentModel.Design;

namespace HelpBubbleEngineHelpers
{
    /// <summary>
    /// Panels used by the help engine to bring up help.
    /// </summary>
    public partial class HelpBubblePanel : UserControl
    {
        /// <summary>
        /// Holds the wrapped fragments that UpdateFormattedText joins; each is empty when its
        /// source text is empty, and Header and Footer are null until their property is first set
        /// to a non-null value.
        /// </summary>
        private struct RenderedTextStruct
        {
            public string Header;
            public string Body;
            public string Footer;
        }

        /// <summary>
        /// A header of "Tips" becomes a bold span around Tips followed by two line breaks, which
        /// separates it from the body.
        /// </summary>
        private const string OpenTagHeader = "<span style = \"font-weight:bold;\">";
        private const string CloseTagHeader = "</span><br/><br/>";
        /// <summary>
        /// The body span sets normal weight explicitly, independent of the bold header markup
        /// before it.
        /// </summary>
        private const string OpenTagBody = "<span style = \"font-weight:normal;\">";
        private const string CloseTagBody = "</span>";
        /// <summary>
        /// The footer opens with two breaks and a horizontal rule, then italic text, so it sits
        /// under a line below the body.
        /// </summary>
        private const string OpenTagFooter = "<br/><br/><hr/><i>";
        private const string CloseTagFooter = "</i>";


        public HelpBubblePanel()
        {
            this.InitializeComponent();


            // Default text shown when a new panel is created; designer code that assigns Body
            // afterwards, as in the step controls, replaces it.
            this.Body = "<span color=\"red\" style=\"font-family:Microsoft Sans Serif;\">Edit the <span style=\"font-weight:bold;\">Body</span> property to change this text.<br/><br/>You can also:<br/><br/>&edsp;&edsp;&edsp;<span style=\"color:#339966; font-weight:bold;\">•</span>&edsp;&edsp;Use the <span style=\"font-weight:bold;\">Header</span> property to create a header.<br/>&edsp;&edsp;&edsp;<span style=\"color:#339966; font-weight:bold;\">•</span>&edsp;&edsp;Use the <span style=\"font-weight:bold;\">Footer</span> property to create a footer.<br/><br/>The <span style=\"font-weight:bold;\">BorderStyle</span> is set to <span style=\"font-weight:bold;\">FixedSingle</span> during design time but automatically is set to <span style=\"font-weight:bold;\">None</span> at runtime.&edsp;<br/><br/>Tip: If you want to save draft help text, set the <span style=\"font-weight:bold;\">Visible</span> property to false so that this help step does not appear at runtime.</span>";
            // Replaces the 234 by 158 size that InitializeComponent assigns.
            this.Size = new System.Drawing.Size(279, 176);
            this.UpdateFormattedText();

            this.ParentChanged += HelpBubblePanel_ParentChanged;
            Load += HelpBubblePanel_Load;

            formattedTextEditor.GotFocus += FormattedTextEditor_GotFocus;

            // An off-screen text box that takes focus whenever the read-only editor gets it; it is
            // looked up by this name later, so the name must stay as is.
            TextBox textBox = new TextBox() {Left = 10000, Top = 10000, Name = "dummyTextBox"};
            textBox.SendToBack();
            Controls.Add(textBox );

        }

        void FormattedTextEditor_GotFocus(object sender, EventArgs e)
        {
            // The string indexer returns null when no child has this name, so renaming the text
            // box breaks this call.
            Controls["dummyTextBox"].Focus();                                    
        }

        #region Properties

        [EditorAttribute(typeof(MultilineStringEditor), typeof(UITypeEditor))]
        public string Header
        {
            get
            {
                return _header;
            }
            set
            {
                _header = value;
                
                // A null value is stored but keeps the previously rendered header, while an empty
                // string clears it; Body and Footer follow the same rule.
                if(_header != null)
                {
                    _renderedText.Header = _header.Length > 0 ? OpenTagHeader + _header + CloseTagHeader : String.Empty;                    
                }

                this.UpdateFormattedText();
            }
        }


        [EditorAttribute(typeof(FormattedTextUITypeEditor), typeof(UITypeEditor))]
        public string Body
        {
            get
            {
                return _body;
            }
            set
            {
                _body = value;

                if (_body != null)
                {
                    _renderedText.Body = _body.Length > 0 ? OpenTagBody + _body + CloseTagBody : String.Empty;
                }

                this.UpdateFormattedText();
            }
        }

        [EditorAttribute(typeof(MultilineStringEditor), typeof(UITypeEditor))]
        public string Footer
        {
            get
            {
                return _footer;
            }
            set
            {
                _footer = value;

                if (_footer != null)
                {
                    _renderedText.Footer = _footer.Length > 0 ? OpenTagFooter + _footer + CloseTagFooter : String.Empty;
                }

                this.UpdateFormattedText();
            }
        }

        #endregion // Properties

        private string _body = ""; 
        private string _footer = ""; 
        private string _header = "";

        /// <summary>
        /// Last name reported by the designer's component-change service, passed on as the new tab
        /// key.
        /// </summary>
        private string _name;
        
        private RenderedTextStruct _renderedText;

        #region Events

        // forward the Name changed event
        public event EventHandler NameChanged;

        protected virtual void OnNameChanged()
        {
            // Copying the delegate first means a handler removed between the null check and the
            // call cannot cause a null invocation.
            EventHandler handler = NameChanged;
            if( handler != null )
            {
                handler(this, EventArgs.Empty);
            }

            // update the associated UltraTab key when the name changes since the UltraTabPageControl uses
            // the UltraTab key to obtain the name, if set.
            //
            this.UpdateTabKey(_name);
        }

        /// <summary>
        /// Sets the key of the tab that owns the parent page to the given name, matching the
        /// designer files where a tab's Key equals its panel's Name; it does nothing at runtime or
        /// when the parent is not a tab page.
        /// </summary>
        private void UpdateTabKey(string key)
        {
            // we only want to update the tab key at design-time
            if(this.DesignMode)
            {
                UltraTabPageControl tabPage = this.Parent as UltraTabPageControl;
                if(tabPage != null && tabPage != null)
                {
                    ((KeyedSubObjectBase)(tabPage.Tab)).Key = key;
                }
            }
        }

        #endregion Events

        #region Overrides

        protected override void OnCreateControl()
        {
            base.OnCreateControl();

            // hook up to IComponentChangeService.ComponentChanged to get name updated event

            IComponentChangeService service = (IComponentChangeService)this.GetService(typeof(IComponentChangeService));

            // Without a designer site there is no such service, so at runtime the hook is skipped.
            if( service == null )
                return;

            // Removing before adding leaves a single subscription even if this method runs more
            // than once.
            service.ComponentChanged -= new ComponentChangedEventHandler(this.OnComponentChanged);

            service.ComponentChanged += new ComponentChangedEventHandler(this.OnComponentChanged);
            
        }
        #endregion Overrides


        private void OnComponentChanged(object sender, ComponentChangedEventArgs e)
        {
            // we only want to handle changes if this panel is the component changed. We also only want to handle 
            // property name changes.
            //
            if(e.Component != this)
                return;

            // Member may be null, so it is checked before its name; changes to any other property
            // are ignored.
            if(e.Member == null || !e.Member.Name.Equals("Name"))
                return;

            // The stored name is the designer's new value, used by OnNameChanged for the tab key.
            _name = (string)e.NewValue;

            this.OnNameChanged();
        }

        

        private void HelpBubblePanel_Load(object sender, EventArgs e)
        {
            if (DesignMode)
            {
                // Syncs the tab key with the site name when the panel loads in the designer, even
                // if the name never changed in this session.
                this.UpdateTabKey(this.Site.Name);
            }
        }


        private void HelpBubblePanel_ParentChanged(object sender, EventArgs e)
        {
            if (DesignMode)
            {
                UltraTabPageControl ultraTabPageControlNew = this.Parent as UltraTabPageControl;

                if (ultraTabPageControlNew != null)
                {
                    // The count includes this panel, so a value above 1 means another panel
                    // already sits on the page.
                    int count = Enumerable.Cast<Control>(ultraTabPageControlNew.Controls).Count(c => c is HelpBubblePanel);
                    
                    if (count > 1)
                    {
                        MessageBox.Show("Only one instance of this control should be placed on the Infragistics UltraTabPageControl.\n\nPlease remove the instance you just created.", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                }
                else if (this.Parent != null)
                {
                    // Any parent other than a tab page triggers this warning; a null parent, as on
                    // removal, shows nothing.
                    System.Windows.Forms.MessageBox.Show(String.Format("This control must be placed on an Infragistics UltraTabPageControl, not on a {0}, in order to work properly at runtime.\n\nPlease re-parent this control before doing more work.", this.Parent.GetType()), "Warning", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                }
            }
        }


        private void UpdateFormattedText()
        {
            // Fragments are joined in the fixed order header, body, footer; a null fragment adds
            // nothing because string concatenation treats null as empty.
            formattedTextEditor.Value = _renderedText.Header + _renderedText.Body + _renderedText.Footer;
            // Refresh invalidates and repaints at once, so the new text appears without waiting
            // for a later paint.
            this.Refresh();
        }

        private void formattedTextEditor_Layout(object sender, LayoutEventArgs e)
        {
            if (DesignMode)
            {
                // In the designer the panel is moved back to the page origin whenever the editor
                // lays out, moves or changes visibility.
                Location = new Point( 0, 0 );
            }
        }

        private void formattedTextEditor_Move(object sender, EventArgs e)
        {
            if (DesignMode)
            {
                Location = new Point(0, 0);
            }
        }

        private void formattedTextEditor_VisibleChanged(object sender, EventArgs e)
        {
            if (DesignMode)
            {
                Location = new Point(0, 0);
            }
        }

        private void formattedTextEditor_Paint(object sender, PaintEventArgs e)
        {
            if (DesignMode)
            {
                // Only a panel offset on both axes is reset here; one offset along a single axis
                // is left as it is.
                if (Location.X != 0)
                {
                    if (Location.Y != 0)
                    {
                        Location = new Point(0, 0);
                    }
                }
            }
        }
    }
}
