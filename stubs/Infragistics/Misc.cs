// Stands in for the Infragistics library: Infragistics.Win.Misc (buttons, labels, panels, group
// boxes, splitter) as the WinForms controls they stand for, keeping their appearance settings.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win.Misc
{
    /// <summary>
    /// The Misc controls are the WinForms controls they stand for, and each Appearance passes
    /// through AppearanceBase.Hold so that its settings are shown on the control.
    /// </summary>
    public enum GroupBoxHeaderPosition { Default, TopInsideBorder, TopOnBorder, BottomInsideBorder, BottomOnBorder }
    public enum GroupBoxHeaderClickAction { Default, None, ToggleExpansion }
    public enum GroupBoxExpansionIndicator { Default, None, Near, Far }
    public enum GroupBoxBorderStyle { Default, None, Header, Rectangular3D, RectangularSolid, Rounded }

    public class UltraButton : Button, UltraControlBase
    {

        public Color BackColorInternal { get => BackColor; set => BackColor = value; }
        private Appearance _appearance;

        public UltraButton() { Appearance = null; }

        public Appearance Appearance { get => _appearance; set => AppearanceBase.Hold(ref _appearance, value, ShowAppearance); }
        private void ShowAppearance(object sender, EventArgs e) => _appearance.ApplyTo(this);
        /// <summary>
        /// HotTrackAppearance and PressedAppearance are only stored in this stub; the library shows
        /// them while the mouse is over or pressing the button.
        /// </summary>
        public Appearance HotTrackAppearance { get; set; } = new Appearance();
        public Appearance PressedAppearance { get; set; } = new Appearance();
        public DefaultableBoolean UseOsThemes { get; set; }
        public bool UseAppStyling { get; set; } = true;
        public bool UseHotTracking { get; set; }
        public DefaultableBoolean UseFlatMode { get; set; }
        public UIElementButtonStyle ButtonStyle { get; set; }
        public bool ShowOutline { get; set; } = true;
        public Size ImageSize { get; set; }
        public TextRenderingMode TextRenderingMode { get; set; }
    }

    public class UltraDropDownButton : UltraButton
    {
        /// <summary>The control shown below the button when it is clicked.</summary>
        public Control PopupItem { get; set; }

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            if (PopupItem is ContextMenuStrip menu) menu.Show(this, new Point(0, Height));
        }
    }

    public class UltraLabel : Label, UltraControlBase
    {

        public Size ImageSize { get; set; }
        private Appearance _appearance;

        public UltraLabel() { Appearance = null; }

        public DefaultableBoolean UseFlatMode { get; set; }

        /// <summary>Its colours, font and text alignment (TextHAlign, TextVAlign: Default is left, top) go to the label.</summary>
        public Appearance Appearance { get => _appearance; set => AppearanceBase.Hold(ref _appearance, value, ShowAppearance); }
        private void ShowAppearance(object sender, EventArgs e) { _appearance.ApplyTo(this); TextAlign = (ContentAlignment)(1 << (Math.Max(0, (int)_appearance.TextHAlign - 1) + 4 * Math.Max(0, (int)_appearance.TextVAlign - 1))); }
        public Appearance HotTrackAppearance { get; set; } = new Appearance();
        public DefaultableBoolean UseOsThemes { get; set; }
        public bool UseAppStyling { get; set; } = true;
        public bool UseHotTracking { get; set; }
        public bool WrapText { get; set; } = true;

        /// <summary>Space around the text, the same on both sides: Width left and right, Height top and bottom.</summary>
        public new Size Padding
        {
            get => new Size(base.Padding.Left, base.Padding.Top);
            set => base.Padding = new Padding(value.Width, value.Height, value.Width, value.Height);
        }
        public UIElementBorderStyle BorderStyleInner { get; set; }
        public TextRenderingMode TextRenderingMode { get; set; }
    }

    /// <summary>A panel whose children go into its ClientArea.</summary>
    public class UltraPanel : Panel, UltraControlBase
    {
        private Appearance _appearance;

        public DefaultableBoolean UseFlatMode { get; set; }

        public UltraPanel()
        {
            ClientArea = new Panel { Dock = DockStyle.Fill };
            Controls.Add(ClientArea);
            Appearance = null;
        }

        public Panel ClientArea { get; }
        public Appearance Appearance { get => _appearance; set => AppearanceBase.Hold(ref _appearance, value, ShowAppearance); }
        private void ShowAppearance(object sender, EventArgs e) => _appearance.ApplyTo(this);
        public DefaultableBoolean UseOsThemes { get; set; }
        public bool UseAppStyling { get; set; } = true;
        public UIElementBorderStyle BorderStyle { get; set; }
        public Infragistics.Win.UltraWinScrollBar.ScrollBarLook ScrollBarLook { get; set; } = new Infragistics.Win.UltraWinScrollBar.ScrollBarLook();
    }

    public class UltraGroupBox : GroupBox, UltraControlBase
    {

        public void BeginInit() { }

        public void EndInit() { }
        private Appearance _appearance;

        public UltraGroupBox() { Appearance = null; }

        public DefaultableBoolean UseFlatMode { get; set; }

        public Appearance Appearance { get => _appearance; set => AppearanceBase.Hold(ref _appearance, value, ShowAppearance); }
        private void ShowAppearance(object sender, EventArgs e) => _appearance.ApplyTo(this);
        public Appearance HeaderAppearance { get; set; } = new Appearance();
        public Appearance ContentAreaAppearance { get; set; } = new Appearance();
        public DefaultableBoolean UseOsThemes { get; set; }
        public bool UseAppStyling { get; set; } = true;
        public GroupBoxBorderStyle BorderStyle { get; set; }
        public GroupBoxHeaderPosition HeaderPosition { get; set; }
        public TextRenderingMode TextRenderingMode { get; set; }
    }

    /// <summary>A group box whose content can be folded away to its header.</summary>
    public class UltraExpandableGroupBox : UltraGroupBox
    {
        public bool ShowFocus { get; set; } = true;
        private bool _expanded = true;
        private int _expandedHeight;

        public event EventHandler ExpandedStateChanged;

        public bool Expanded
        {
            get => _expanded;
            set
            {
                if (_expanded == value) return;
                _expanded = value;
                if (!value) { _expandedHeight = Height; Height = Font.Height + Padding.Vertical + 4; }
                else if (_expandedHeight > 0) Height = _expandedHeight;
                foreach (Control c in Controls) c.Visible = value;
                ExpandedStateChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// ExpandedSize is only stored here, and expanding restores the height the box had when it
        /// was collapsed; in the library, ExpandedSize is the size the box takes when expanded.
        /// </summary>
        public Size ExpandedSize { get; set; }
        public GroupBoxHeaderClickAction HeaderClickAction { get; set; }
        /// <summary>
        /// This stub draws no expansion indicator, whatever ExpansionIndicator says; the library
        /// draws one in the header to toggle the box.
        /// </summary>
        public GroupBoxExpansionIndicator ExpansionIndicator { get; set; }

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            if (HeaderClickAction == GroupBoxHeaderClickAction.ToggleExpansion
                && PointToClient(Cursor.Position).Y <= Font.Height + 4)
                Expanded = !Expanded;
        }
    }

    public class UltraExpandableGroupBoxPanel : Panel { }

    public class UltraSplitter : Splitter
    {

        public Appearance Appearance { get; set; } = new Appearance();

        public Appearance ButtonAppearance { get; set; } = new Appearance();
        public DefaultableBoolean UseOsThemes { get; set; }
        public bool UseAppStyling { get; set; } = true;
        public int RestoreExtent { get; set; }
    }

    /// <summary>A panel that lays out its children by the grid-bag constraints set on them.</summary>
    public partial class UltraGridBagLayoutPanel : Panel, TakesDesignerInit
    {
        public DefaultableBoolean UseOsThemes { get; set; }
        public bool UseAppStyling { get; set; } = true;
    }
}
