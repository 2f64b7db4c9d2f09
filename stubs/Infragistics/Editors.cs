// Stands in for the Infragistics library: Infragistics.Win.UltraWinEditors (text, numeric, check,
// combo, color, option-set, date, picture and track-bar editors) as the WinForms controls they
// stand for, keeping their settings and raising their value events.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinEditors
{
    /// <summary>
    /// Imitates the Infragistics editor controls by deriving each one from the nearest WinForms
    /// control (TextBox, CheckBox, ComboBox, DateTimePicker, TrackBar and others) and mapping the
    /// library's Value, Items and settings onto it. Editors that have a Value keep it in step with
    /// the base control's text or selection. They raise ValueChanged from the base control's own
    /// change events. Most appearance, theme and style settings are only stored. The combo editor
    /// and the option set rebuild the items they show whenever their ValueListItemsCollection
    /// reports a change.
    /// </summary>
    public enum NumericType { Integer, Double, Decimal }
    public enum SpinWrapBehavior { Default, Never, Disallow, Wrap, WrapAlways }
    public enum SpinButtonItem { NextItem, PreviousItem, NextPage, PreviousPage, First, Last }
    public enum EnterEditModeMouseBehavior { Default, EnterEditMode, EnterEditModeAndClick }

    /// <summary>A button shown at an editor's edge.</summary>
    public class EditorButton
    {
        public int Width { get; set; }
        public EditorButton() { }
        public EditorButton(string key) { Key = key; }

        public string Key { get; set; }
        public string Text { get; set; }
        public Appearance Appearance { get; set; } = new Appearance();
        public object Tag { get; set; }
        public bool Visible { get; set; } = true;
    }

    public class SpinEditorButton : EditorButton
    {
        public bool CanSpinNextItem { get; set; } = true;
        public bool CanSpinPreviousItem { get; set; } = true;

        public int Interval { get; set; } = 100;
        public SpinEditorButton() { }
        public SpinEditorButton(string key) : base(key) { }
    }

    public class EditorButtonsCollection : Collection<EditorButton>
    {
        public EditorButton this[string key]
        {
            get { foreach (var b in this) if (b.Key == key) return b; return null; }
        }
    }

    public class EditorButtonEventArgs : EventArgs
    {
        public EditorButtonEventArgs(EditorButton button, object context) { Button = button; Context = context; }
        public EditorButton Button { get; }
        public object Context { get; }
    }

    public delegate void EditorButtonEventHandler(object sender, EditorButtonEventArgs e);

    public class SpinButtonClickEventArgs : EventArgs
    {
        public SpinButtonClickEventArgs(SpinButtonItem buttonType) { ButtonType = buttonType; }
        public SpinButtonItem ButtonType { get; }
        public bool Handled { get; set; }
    }

    public delegate void SpinButtonClickEventHandler(object sender, SpinButtonClickEventArgs e);

    /// <summary>What the text-like editors share.</summary>
    public abstract class TextEditorControlBase : TextBox, UltraControlBase
    {
        private Appearance _appearance;

        protected TextEditorControlBase() { Appearance = null; }

        public Appearance Appearance { get => _appearance; set => AppearanceBase.Hold(ref _appearance, value, ShowAppearance); }
        private void ShowAppearance(object sender, EventArgs e) => _appearance.ApplyTo(this);
        public DefaultableBoolean UseOsThemes { get; set; }
        public DefaultableBoolean UseFlatMode { get; set; }
        public bool UseAppStyling { get; set; } = true;
    }

    public class UltraTextEditor : TextEditorControlBase
    {

        public Appearance NullTextAppearance { get; set; } = new Appearance();

        public event EventHandler ValueChanged;

        public new UIElementBorderStyle BorderStyle { get; set; }

        public ScrollBars Scrollbars { get => ScrollBars; set => ScrollBars = value; }

        public void BeginInit() { }

        public void EndInit() { }

        /// <summary>
        /// NullText is only stored in this stub, so an empty editor shows no placeholder.
        /// Infragistics shows this text when the editor has no value.
        /// </summary>
        public string NullText { get; set; }
        /// <summary>
        /// Buttons added here are only stored in this stub: none is drawn or can be clicked.
        /// Infragistics shows them at the editor's right edge.
        /// </summary>
        public EditorButtonsCollection ButtonsRight { get; } = new EditorButtonsCollection();
        public bool AlwaysInEditMode { get; set; }
        public EmbeddableElementDisplayStyle DisplayStyle { get; set; }

        public object Value { get => Text; set => Text = value?.ToString() ?? string.Empty; }

        /// <summary>The value is the text: each change of it raises ValueChanged.</summary>
        protected override void OnTextChanged(EventArgs e) { base.OnTextChanged(e); ValueChanged?.Invoke(this, EventArgs.Empty); }
    }

    /// <summary>A text box that holds a number of its NumericType within MinValue..MaxValue.</summary>
    /// <summary>What the numeric editors share.</summary>
    public abstract class UltraNumericEditorBase : TextBox, UltraControlBase
    {
        private Appearance _appearance;

        protected UltraNumericEditorBase() { Appearance = null; }

        public Appearance Appearance { get => _appearance; set => AppearanceBase.Hold(ref _appearance, value, ShowAppearance); }
        private void ShowAppearance(object sender, EventArgs e) => _appearance.ApplyTo(this);
        public Appearance ButtonAppearance { get; set; } = new Appearance();
        public DefaultableBoolean UseOsThemes { get; set; }
        public DefaultableBoolean UseFlatMode { get; set; }
        public bool UseAppStyling { get; set; } = true;
    }

    public class UltraNumericEditor : UltraNumericEditorBase
    {

        public ButtonDisplayStyle SpinButtonDisplayStyle { get; set; }

        public TextRenderingMode TextRenderingMode { get; set; }

        public Infragistics.Win.UltraWinMaskedEdit.MaskedEditTabNavigation TabNavigation { get; set; }

        public bool AlwaysInEditMode { get; set; }

        public EditorButtonsCollection ButtonsRight { get; } = new EditorButtonsCollection();

        public Infragistics.Win.UltraWinMaskedEdit.MaskMode MaskClipMode { get; set; }

        public Infragistics.Win.UltraWinMaskedEdit.MaskMode MaskDisplayMode { get; set; }

        public event SpinButtonClickEventHandler EditorSpinButtonClick;
        private object _value;

        public event EventHandler ValueChanged;

        public NumericType NumericType { get; set; }
        public SpinWrapBehavior SpinWrapBehavior { get; set; }
        public object SpinIncrement { get; set; } = 1;
        /// <summary>
        /// This stub draws no spin buttons, whatever ShowSpinButton says, and only the Up and Down
        /// keys spin the value. Infragistics shows the buttons beside the text.
        /// </summary>
        public bool ShowSpinButton { get; set; } = true;
        public object MinValue { get; set; }
        public object MaxValue { get; set; }
        /// <summary>
        /// MaskInput and PromptChar are only stored, so typing is not held to a mask here.
        /// Infragistics applies the mask while the value is edited.
        /// </summary>
        public string MaskInput { get; set; }
        public string FormatString { get; set; }
        public char PromptChar { get; set; } = '_';
        public bool Nullable { get; set; }
        public string NullText { get; set; }

        public object Value
        {
            get => _value ?? (Nullable ? null : (object)Convert(0));
            set
            {
                var v = value == null || value == DBNull.Value ? null : Clamp(Convert(value));
                if (Equals(v, _value)) return;
                _value = v;
                Text = v == null ? NullText ?? string.Empty : ((IFormattable)v).ToString(FormatString, CultureInfo.CurrentCulture);
                ValueChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        private object Convert(object value) => NumericType switch
        {
            NumericType.Integer => System.Convert.ToInt32(value, CultureInfo.CurrentCulture),
            NumericType.Decimal => System.Convert.ToDecimal(value, CultureInfo.CurrentCulture),
            _ => (object)System.Convert.ToDouble(value, CultureInfo.CurrentCulture),
        };

        private object Clamp(object value)
        {
            var d = System.Convert.ToDecimal(value);
            if (MinValue != null && d < System.Convert.ToDecimal(MinValue)) return Convert(MinValue);
            if (MaxValue != null && d > System.Convert.ToDecimal(MaxValue)) return Convert(MaxValue);
            return value;
        }

        protected override bool IsInputKey(Keys keyData) => keyData == Keys.Up || keyData == Keys.Down || base.IsInputKey(keyData);

        /// <summary>Up and Down spin the value by SpinIncrement; an EditorSpinButtonClick handler may take the spin over.</summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (e.Handled || (e.KeyCode != Keys.Up && e.KeyCode != Keys.Down)) return;
            var spin = new SpinButtonClickEventArgs(e.KeyCode == Keys.Up ? SpinButtonItem.NextItem : SpinButtonItem.PreviousItem);
            EditorSpinButtonClick?.Invoke(this, spin);
            e.Handled = true;
            if (spin.Handled) return;
            var step = System.Convert.ToDecimal(SpinIncrement ?? 1);
            var now = System.Convert.ToDecimal(Value ?? 0) + (e.KeyCode == Keys.Up ? step : -step);
            if (SpinWrapBehavior == SpinWrapBehavior.Wrap || SpinWrapBehavior == SpinWrapBehavior.WrapAlways)
            {
                if (MaxValue != null && now > System.Convert.ToDecimal(MaxValue) && MinValue != null) now = System.Convert.ToDecimal(MinValue);
                else if (MinValue != null && now < System.Convert.ToDecimal(MinValue) && MaxValue != null) now = System.Convert.ToDecimal(MaxValue);
            }
            Value = now;
        }

        protected override void OnValidating(CancelEventArgs e)
        {
            base.OnValidating(e);
            if (string.IsNullOrWhiteSpace(Text)) { Value = Nullable ? null : (object)0; return; }
            if (decimal.TryParse(Text, NumberStyles.Any, CultureInfo.CurrentCulture, out var d)) Value = d;
            else Value = _value;
        }
    }

    /// <summary>What the check editor and the option buttons share: a checked state.</summary>
    public abstract class UltraToggleEditorBase : CheckBox { }

    public class UltraCheckEditor : UltraToggleEditorBase, UltraControlBase
    {
        private Appearance _appearance;

        public UltraCheckEditor() { Appearance = null; }

        public DefaultableBoolean UseFlatMode { get; set; }

        public Appearance Appearance { get => _appearance; set => AppearanceBase.Hold(ref _appearance, value, ShowAppearance); }
        private void ShowAppearance(object sender, EventArgs e) => _appearance.ApplyTo(this);
        public DefaultableBoolean UseOsThemes { get; set; }
        public bool UseAppStyling { get; set; } = true;
        public GlyphStyle GlyphStyle { get; set; }
        public TextRenderingMode TextRenderingMode { get; set; }
    }

    public enum GlyphStyle { Default, Standard, Office2007 }

    public class UltraRadioButton : RadioButton, TakesDesignerInit
    {
        public Appearance Appearance { get; set; } = new Appearance();
        public DefaultableBoolean UseOsThemes { get; set; }
        public bool UseAppStyling { get; set; } = true;
    }

    /// <summary>A combo box whose items are value-list items: each shows its text and carries its data value.</summary>
    public class UltraComboEditor : ComboBox, UltraControlBase
    {
        public event EventHandler SelectionChanged;
        private Appearance _appearance;

        public DefaultableBoolean UseFlatMode { get; set; }
        public Appearance ItemAppearance { get; set; } = new Appearance();
        public Appearance ButtonAppearance { get; set; } = new Appearance();

        public UltraComboEditor()
        {
            Items = new ValueListItemsCollection();
            Items.Changed += (s, e) => SyncItems();
            Appearance = null;
        }

        public event EventHandler ValueChanged;

        public Appearance Appearance { get => _appearance; set => AppearanceBase.Hold(ref _appearance, value, ShowAppearance); }
        private void ShowAppearance(object sender, EventArgs e) => _appearance.ApplyTo(this);
        public DefaultableBoolean UseOsThemes { get; set; }
        public bool UseAppStyling { get; set; } = true;
        public new ValueListItemsCollection Items { get; }
        public new DropDownStyle DropDownStyle
        {
            get => base.DropDownStyle == ComboBoxStyle.DropDownList ? Win.DropDownStyle.DropDownList : Win.DropDownStyle.DropDown;
            set => base.DropDownStyle = value == Win.DropDownStyle.DropDownList ? ComboBoxStyle.DropDownList : ComboBoxStyle.DropDown;
        }
        public string NullText { get; set; }
        public AutoCompleteMode AutoCompleteMode { get; set; }
        public AutoSuggestFilterMode AutoSuggestFilterMode { get; set; }

        public new ValueListItem SelectedItem
        {
            get => SelectedIndex >= 0 && SelectedIndex < Items.Count ? Items[SelectedIndex] : null;
            set => SelectedIndex = value == null ? -1 : Items.IndexOf(value);
        }

        /// <summary>The data value of the selected item (bound to a DataSource: its ValueMember); setting it selects the item holding it.</summary>
        public object Value
        {
            get => DataSource != null ? SelectedValue : SelectedItem?.DataValue;
            set
            {
                var item = Items.ValueListItemFromDataValue(value);
                SelectedIndex = item == null ? -1 : Items.IndexOf(item);
            }
        }

        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            base.OnSelectedIndexChanged(e);
            ValueChanged?.Invoke(this, EventArgs.Empty);
            SelectionChanged?.Invoke(this, EventArgs.Empty);
        }

        private void SyncItems()
        {
            var selected = SelectedItem;
            base.Items.Clear();
            foreach (var i in Items) base.Items.Add(i);
            if (selected != null) SelectedIndex = Items.IndexOf(selected);
        }
    }

    /// <summary>A button showing a color and its name; clicking it lets the user pick another.</summary>
    public class UltraColorPicker : Button, TakesDesignerInit
    {
        public DropDownStyle DropDownStyle { get; set; }
        private Color _color = Color.Black;

        public event EventHandler ColorChanged;

        public Appearance Appearance { get; set; } = new Appearance();
        public DefaultableBoolean UseOsThemes { get; set; }
        public bool UseAppStyling { get; set; } = true;

        public Color Color
        {
            get => _color;
            set
            {
                if (_color == value) return;
                _color = value;
                BackColor = value;
                Text = new ColorConverter().ConvertToString(value);
                ColorChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public object Value { get => Color; set => Color = value is Color c ? c : Color.Empty; }

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            using var dialog = new ColorDialog { Color = Color };
            if (dialog.ShowDialog(FindForm()) == DialogResult.OK) Color = dialog.Color;
        }
    }

    /// <summary>A set of radio buttons, one per item; the checked one gives the value.</summary>
    public class UltraOptionSet : FlowLayoutPanel, TakesDesignerInit
    {
        private int _checkedIndex = -1;

        public UltraOptionSet()
        {
            Items = new ValueListItemsCollection();
            Items.Changed += (s, e) => Rebuild();
        }

        public event EventHandler ValueChanged;

        public ValueListItemsCollection Items { get; }
        public Appearance Appearance { get; set; } = new Appearance();
        public Appearance ItemAppearance { get; set; } = new Appearance();
        public DefaultableBoolean UseOsThemes { get; set; }
        public bool UseAppStyling { get; set; } = true;
        public new UIElementBorderStyle BorderStyle { get; set; }

        public int CheckedIndex
        {
            get => _checkedIndex;
            set
            {
                if (_checkedIndex == value) return;
                _checkedIndex = value;
                for (int i = 0; i < Controls.Count; i++) ((RadioButton)Controls[i]).Checked = i == value;
                ValueChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public ValueListItem CheckedItem
        {
            get => _checkedIndex >= 0 && _checkedIndex < Items.Count ? Items[_checkedIndex] : null;
            set => CheckedIndex = value == null ? -1 : Items.IndexOf(value);
        }

        public object Value
        {
            get => CheckedItem?.DataValue;
            set => CheckedItem = Items.ValueListItemFromDataValue(value);
        }

        private void Rebuild()
        {
            Controls.Clear();
            for (int i = 0; i < Items.Count; i++)
            {
                int index = i;
                var radio = new RadioButton { Text = Items[i].ToString(), AutoSize = true, Checked = i == _checkedIndex };
                radio.CheckedChanged += (s, e) => { if (radio.Checked) CheckedIndex = index; };
                Controls.Add(radio);
            }
        }
    }

    public class UltraDateTimeEditor : DateTimePicker, TakesDesignerInit
    {
        public Appearance Appearance { get; set; } = new Appearance();
        public DefaultableBoolean UseOsThemes { get; set; }
        public bool UseAppStyling { get; set; } = true;
        /// <summary>
        /// MaskInput and FormatString are stored but never applied to the picker's display in this
        /// stub. Infragistics uses them to show and edit the date.
        /// </summary>
        public string MaskInput { get; set; }
        public string FormatString { get; set; }
        public object DateTime { get => Value; set => Value = value is DateTime d ? d : System.DateTime.Now; }
    }

    public class UltraTimeSpanEditor : TextBox, TakesDesignerInit
    {
        private TimeSpan _value;

        public event EventHandler ValueChanged;

        public Appearance Appearance { get; set; } = new Appearance();

        public TimeSpan Value
        {
            get => _value;
            set { if (_value == value) return; _value = value; Text = value.ToString(); ValueChanged?.Invoke(this, EventArgs.Empty); }
        }

        protected override void OnValidating(CancelEventArgs e)
        {
            base.OnValidating(e);
            Value = TimeSpan.TryParse(Text, CultureInfo.CurrentCulture, out var t) ? t : _value;
        }
    }

    public class UltraCurrencyEditor : UltraNumericEditor
    {
        public UltraCurrencyEditor() { NumericType = NumericType.Decimal; FormatString = "C"; }
    }

    /// <summary>A combo box listing the installed font names.</summary>
    public class UltraFontNameEditor : ComboBox, TakesDesignerInit
    {
        public UltraFontNameEditor()
        {
            foreach (var family in FontFamily.Families) Items.Add(family.Name);
        }

        public Appearance Appearance { get; set; } = new Appearance();
        public object Value { get => SelectedItem; set => SelectedItem = value; }
    }

    public class UltraPictureBox : PictureBox
    {
        public Appearance Appearance { get; set; } = new Appearance();
        public DefaultableBoolean UseOsThemes { get; set; }
        public bool UseAppStyling { get; set; } = true;
        public Color BorderShadowColor { get; set; }
        public new UIElementBorderStyle BorderStyle { get; set; }
    }

    public class UltraTrackBar : TrackBar
    {
        public UltraTrackBar()
        {
            TickmarkSettingsMajor.Changed += (s, e) => ApplyTicks();
        }

        /// <summary>The WinForms track bar shows the major tick marks where they are set to be.</summary>
        private void ApplyTicks()
        {
            if (TickmarkSettingsMajor.Frequency > 0) TickFrequency = TickmarkSettingsMajor.Frequency;
            TickStyle = TickmarkSettingsMajor.Location switch
            {
                TickmarkLocation.None => TickStyle.None,
                TickmarkLocation.UpperLeft => TickStyle.TopLeft,
                TickmarkLocation.LowerRight => TickStyle.BottomRight,
                TickmarkLocation.Both => TickStyle.Both,
                _ => TickStyle,
            };
        }


        /// <summary>
        /// ButtonSettings and TickmarkSettingsMinor are only stored: this stub draws no min, max or
        /// increment buttons and no minor ticks, unlike Infragistics.
        /// </summary>
        public TrackBarButtonSettings ButtonSettings { get; } = new TrackBarButtonSettings();

        public TickmarkSettings TickmarkSettingsMajor { get; } = new TickmarkSettings();

        public TickmarkSettings TickmarkSettingsMinor { get; } = new TickmarkSettings();

        public TrackClickAction TrackClickAction { get; set; }

        public TrackBarViewStyle ViewStyle { get; set; }

        public int MaxValue { get => Maximum; set => Maximum = value; }

        /// <summary>The value as an object, as the designer writes it.</summary>

        public object ValueObject { get => Value; set => Value = System.Convert.ToInt32(value, System.Globalization.CultureInfo.InvariantCulture); }
        public Appearance Appearance { get; set; } = new Appearance();
        public DefaultableBoolean UseOsThemes { get; set; }
        public bool UseAppStyling { get; set; } = true;
    }

    /// <summary>An editor that shows a control of the program's own inside a grid cell or editor.</summary>
    public class UltraControlContainerEditor : Component
    {
        public Control ContainingControl { get; set; }
        public string Name { get; set; }
        public UltraControlContainerEditor() { }
        public UltraControlContainerEditor(IContainer container) { container.Add(this); }

        /// <summary>
        /// The controls set here are only stored, and nothing in this stub hosts or draws them in a
        /// cell. Infragistics renders cells with RenderingControl and edits them with
        /// EditingControl.
        /// </summary>
        public Control RenderingControl { get; set; }
        public Control EditingControl { get; set; }
        public string RenderingControlPropertyName { get; set; }
        public string EditingControlPropertyName { get; set; }
        public EnterEditModeMouseBehavior EnterEditModeMouseBehavior { get; set; }
    }
}

namespace Infragistics.Win.UltraWinEditors.UltraWinCalc
{
    /// <summary>A drop-down calculator: a text box whose value is the result of the expression typed.</summary>
    public class UltraCalculatorDropDown : TextBox, TakesDesignerInit { }
}

namespace Infragistics.Win.UltraWinEditors
{
    public enum TickmarkLocation { Default, None, UpperLeft, LowerRight, Both }
    public enum TrackClickAction { Default, None, IncrementTowardMouse, MoveToMouse }
    public enum TrackBarViewStyle { Default, Standard, Office2007, VisualStudio2005Toolbox }

    public class TrackBarButtonSettings
    {
        public Size ButtonSize { get; set; }
        public int ButtonSpacing { get; set; }
        public Appearance MaxButtonAppearance { get; set; } = new Appearance();
        public Appearance MinButtonAppearance { get; set; } = new Appearance();
        public DefaultableBoolean ShowIncrementButtons { get; set; }
        public DefaultableBoolean ShowMinMaxButtons { get; set; }
    }

    public class TickmarkSettings
    {
        internal event EventHandler Changed;
        private int _frequency;
        private TickmarkLocation _location;

        public int Frequency { get => _frequency; set { _frequency = value; Changed?.Invoke(this, EventArgs.Empty); } }
        public TickmarkLocation Location { get => _location; set { _location = value; Changed?.Invoke(this, EventArgs.Empty); } }
    }
}
