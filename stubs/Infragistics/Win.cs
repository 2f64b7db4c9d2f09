// Stands in for the Infragistics library: Infragistics.Win (appearances, value lists, shared enums,
// UI elements) used by the WinForms windows and the other stand-in controls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win
{
    public enum DefaultableBoolean { Default, True, False }
    public enum UIElementBorderStyle { Default, None, Solid, Dotted, Dashed, Etched, Raised, Inset, RaisedSoft, InsetSoft, Rounded1, Rounded4, TwoColor, WindowsVista }
    public enum GradientStyle { Default, None, Vertical, Horizontal }
    public enum GradientAlignment { Default, Element, Container, Form, Client }
    public enum ButtonDisplayStyle { Always, OnMouseEnter, OnMouseEnterEx, Never }
    public enum TextTrimming { Default, None, Character, Word, EllipsisCharacter, EllipsisWord, EllipsisPath }
    public enum TextRenderingMode { Default, GDI, GdiPlus }
    public enum HAlign { Default, Left, Center, Right }
    public enum VAlign { Default, Top, Middle, Bottom }
    public enum DropDownStyle { Default, DropDown, DropDownList }
    public enum HeaderStyle { Default, Standard, WindowsXPCommand, XPThemed }
    public enum Alpha { Default, UseAlphaLevel, Opaque, Transparent }
    public enum EmbeddableElementDisplayStyle { Default, Standard, Office2007 }
    public enum AutoCompleteMode { Default, None, Append, Suggest, SuggestAppend }
    public enum AutoSuggestFilterMode { Default, StartsWith, Contains }
    public enum UIElementButtonStyle { Default, Button, Flat, FlatBorderless }
    public enum ImageBackgroundStyle { Default, Centered, Stretched, Tiled }

    /// <summary>What every stand-in control shares: its colors, how it takes the theme, and the
    /// designer's BeginInit/EndInit (ISupportInitialize, as every Infragistics control takes it).</summary>
    public interface UltraControlBase : ISupportInitialize
    {
        Color BackColor { get; set; }
        DefaultableBoolean UseFlatMode { get; set; }
        DefaultableBoolean UseOsThemes { get; set; }
        bool UseAppStyling { get; set; }
        void ISupportInitialize.BeginInit() { }
        void ISupportInitialize.EndInit() { }
    }

    /// <summary>A stand-in control (not an <see cref="UltraControlBase"/>) that takes the designer's BeginInit/EndInit, needing nothing from them.</summary>
    internal interface TakesDesignerInit : ISupportInitialize
    {
        void ISupportInitialize.BeginInit() { }
        void ISupportInitialize.EndInit() { }
    }

    /// <summary>Font settings of an appearance; "AsString" members take "True"/"False" as the designer writes them.</summary>
    public class FontData
    {
        public DefaultableBoolean Bold { get; set; }
        public DefaultableBoolean Italic { get; set; }
        public DefaultableBoolean Underline { get; set; }
        public DefaultableBoolean Strikeout { get; set; }
        public string Name { get; set; }
        public float SizeInPoints { get; set; }

        public string BoldAsString { get => Bold.ToString(); set => Bold = Parse(value); }
        public string ItalicAsString { get => Italic.ToString(); set => Italic = Parse(value); }

        private static DefaultableBoolean Parse(string value) =>
            Enum.TryParse(value, true, out DefaultableBoolean b) ? b : DefaultableBoolean.Default;

        /// <summary>The font these settings give when applied over <paramref name="baseFont"/>.</summary>
        public Font ToFont(Font baseFont)
        {
            var style = baseFont.Style;
            if (Bold != DefaultableBoolean.Default) style = Bold == DefaultableBoolean.True ? style | FontStyle.Bold : style & ~FontStyle.Bold;
            if (Italic != DefaultableBoolean.Default) style = Italic == DefaultableBoolean.True ? style | FontStyle.Italic : style & ~FontStyle.Italic;
            if (Underline != DefaultableBoolean.Default) style = Underline == DefaultableBoolean.True ? style | FontStyle.Underline : style & ~FontStyle.Underline;
            var size = SizeInPoints > 0 ? SizeInPoints : baseFont.SizeInPoints;
            var name = string.IsNullOrEmpty(Name) ? baseFont.FontFamily.Name : Name;
            // Strikeout is stored and copied but never applied to the font here, while
            // Infragistics draws struck-out text when it is set.
            if (style == baseFont.Style && size == baseFont.SizeInPoints && name == baseFont.FontFamily.Name) return baseFont;
            return new Font(name, size, style);
        }

        public void CopyFrom(FontData other)
        {
            Bold = other.Bold; Italic = other.Italic; Underline = other.Underline; Strikeout = other.Strikeout;
            Name = other.Name; SizeInPoints = other.SizeInPoints;
        }
    }

    /// <summary>Colors, font, image and alignment settings shared by the controls' parts.</summary>
    public abstract class AppearanceBase
    {
        public Color BorderColor2 { get; set; } = Color.Empty;
        public event EventHandler Changed;

        private Color _backColor = Color.Empty, _foreColor = Color.Empty;

        public Color BackColor { get => _backColor; set { _backColor = value; OnChanged(); } }
        public Color ForeColor { get => _foreColor; set { _foreColor = value; OnChanged(); } }
        public Color BackColor2 { get; set; } = Color.Empty;
        public Color BorderColor { get; set; } = Color.Empty;
        public Color ForeColorDisabled { get; set; } = Color.Empty;
        public Color BackColorDisabled { get; set; } = Color.Empty;
        public GradientStyle BackGradientStyle { get; set; }
        public GradientAlignment BackGradientAlignment { get; set; }
        public Alpha BorderAlpha { get; set; }
        public Alpha ThemedElementAlpha { get; set; }
        public object Image { get; set; }
        public Image ImageBackground { get; set; }
        public HAlign ImageHAlign { get; set; }
        public VAlign ImageVAlign { get; set; }
        public HAlign TextHAlign { get; set; }
        public VAlign TextVAlign { get; set; }
        public TextTrimming TextTrimming { get; set; }
        public FontData FontData { get; } = new FontData();

        public string TextHAlignAsString { get => TextHAlign.ToString(); set => TextHAlign = Enum.TryParse(value, true, out HAlign a) ? a : HAlign.Default; }
        public string TextVAlignAsString { get => TextVAlign.ToString(); set => TextVAlign = Enum.TryParse(value, true, out VAlign a) ? a : VAlign.Default; }
        public string BackColorString { get => ColorTranslator.ToHtml(BackColor); set => BackColor = ColorTranslator.FromHtml(value); }
        public string ForeColorString { get => ColorTranslator.ToHtml(ForeColor); set => ForeColor = ColorTranslator.FromHtml(value); }

        protected void OnChanged() => Changed?.Invoke(this, EventArgs.Empty);

        /// <summary>Makes <paramref name="value"/> (a new appearance when null) the appearance a control holds:
        /// <paramref name="show"/> applies it now and again on each change of it; the one held before no longer reaches the control.</summary>
        internal static void Hold(ref Appearance held, Appearance value, EventHandler show)
        {
            if (held != null) held.Changed -= show;
            held = value ?? new Appearance();
            held.Changed += show;
            show(held, EventArgs.Empty);
        }

        /// <summary>A copy of the settings.</summary>
        public abstract object Clone();

        /// <summary>Takes over the colors of <paramref name="source"/> that are set.</summary>
        public void ApplyColorsFrom(AppearanceBase source)
        {
            if (source == null) return;
            if (!source.BackColor.IsEmpty) BackColor = source.BackColor;
            if (!source.ForeColor.IsEmpty) ForeColor = source.ForeColor;
            if (!source.BackColor2.IsEmpty) BackColor2 = source.BackColor2;
            if (!source.BorderColor.IsEmpty) BorderColor = source.BorderColor;
        }

        /// <summary>Applies the colors and font that are set to a WinForms control.</summary>
        public void ApplyTo(Control control)
        {
            if (!BackColor.IsEmpty) control.BackColor = BackColor;
            if (!ForeColor.IsEmpty) control.ForeColor = ForeColor;
            var font = FontData.ToFont(control.Font);
            if (!ReferenceEquals(font, control.Font)) control.Font = font;
        }
    }

    public class Appearance : AppearanceBase, ICloneable
    {
        public Appearance() { }
        public Appearance(string key) { Key = key; }

        public string Key { get; set; }

        public override object Clone()
        {
            // BorderColor2 is left out of the copy, unlike the Clone of Infragistics, which copies
            // every setting of the appearance.
            var fresh = new Appearance(Key);
            fresh.ApplyColorsFrom(this);
            fresh.ForeColorDisabled = ForeColorDisabled; fresh.BackColorDisabled = BackColorDisabled;
            fresh.BackGradientStyle = BackGradientStyle; fresh.BackGradientAlignment = BackGradientAlignment;
            fresh.BorderAlpha = BorderAlpha; fresh.ThemedElementAlpha = ThemedElementAlpha;
            fresh.Image = Image; fresh.ImageBackground = ImageBackground; fresh.ImageHAlign = ImageHAlign; fresh.ImageVAlign = ImageVAlign;
            fresh.TextHAlign = TextHAlign; fresh.TextVAlign = TextVAlign; fresh.TextTrimming = TextTrimming;
            fresh.FontData.CopyFrom(FontData);
            return fresh;
        }
    }

    /// <summary>Named appearances of a layout, addressed by index or key.</summary>
    public class AppearancesCollection : Collection<Appearance>
    {
        public Appearance this[string key]
        {
            get { foreach (var a in this) if (a.Key == key) return a; return null; }
        }

        public Appearance Add(string key)
        {
            var a = new Appearance(key);
            Add(a);
            return a;
        }

        public bool Exists(string key) => this[key] != null;
    }

    public class ValueListItem
    {

        public CheckState CheckState { get; set; }
        public ValueListItem() { }
        public ValueListItem(object dataValue) : this(dataValue, dataValue?.ToString()) { }
        public ValueListItem(object dataValue, string displayText) { DataValue = dataValue; DisplayText = displayText; }

        public object DataValue { get; set; }
        public string DisplayText { get; set; }
        public Appearance Appearance { get; set; } = new Appearance();
        public object Tag { get; set; }
        public int Index { get; internal set; } = -1;

        public override string ToString() => DisplayText ?? DataValue?.ToString() ?? string.Empty;
    }

    public class ValueListItemsCollection : Collection<ValueListItem>
    {
        /// <summary>Raised after an item is added, removed or replaced.</summary>
        public event EventHandler Changed;

        public ValueListItem Add(object dataValue) => Add(dataValue, dataValue?.ToString());

        public ValueListItem Add(object dataValue, string displayText)
        {
            var item = new ValueListItem(dataValue, displayText);
            Add(item);
            return item;
        }

        public void AddRange(ValueListItem[] items) { foreach (var i in items) Add(i); }

        protected override void InsertItem(int index, ValueListItem item) { base.InsertItem(index, item); Renumber(); }
        protected override void RemoveItem(int index) { base.RemoveItem(index); Renumber(); }
        protected override void SetItem(int index, ValueListItem item) { base.SetItem(index, item); Renumber(); }
        protected override void ClearItems() { base.ClearItems(); Renumber(); }
        private void Renumber() { for (int i = 0; i < Count; i++) this[i].Index = i; Changed?.Invoke(this, EventArgs.Empty); }

        /// <summary>The item whose DataValue equals <paramref name="dataValue"/>, or null.</summary>
        public ValueListItem ValueListItemFromDataValue(object dataValue)
        {
            foreach (var i in this) if (Equals(i.DataValue, dataValue)) return i;
            return null;
        }
    }

    /// <summary>A list of data values and the texts shown for them.</summary>
    public class ValueList
    {
        public ValueList() { }
        public ValueList(int key) { Key = key.ToString(); }
        public ValueList(string key) { Key = key; }

        public string Key { get; set; }
        public ValueListItemsCollection ValueListItems { get; } = new ValueListItemsCollection();
        public Appearance Appearance { get; set; } = new Appearance();
        public ValueListDisplayStyle DisplayStyle { get; set; }
        public int MaxDropDownItems { get; set; } = 8;
        public object Tag { get; set; }
        public int SelectedIndex { get; set; } = -1;

        public ValueListItem SelectedItem => SelectedIndex >= 0 && SelectedIndex < ValueListItems.Count ? ValueListItems[SelectedIndex] : null;

        /// <summary>The text shown for <paramref name="dataValue"/>; its own text when no item has it.</summary>
        public string GetText(object dataValue)
        {
            var item = ValueListItems.ValueListItemFromDataValue(dataValue);
            return item != null ? item.ToString() : dataValue?.ToString() ?? string.Empty;
        }

        /// <summary>The data value of the item shown as <paramref name="text"/>; null when none is.</summary>
        public object GetValue(string text, ref int index)
        {
            for (int i = 0; i < ValueListItems.Count; i++)
                if (ValueListItems[i].ToString() == text) { index = i; return ValueListItems[i].DataValue; }
            index = -1;
            return null;
        }
    }

    public enum ValueListDisplayStyle { Default, DisplayText, DataValue, Picture, DisplayTextAndPicture }

    public class ValueListsCollection : Collection<ValueList>
    {
        public ValueList this[string key]
        {
            get { foreach (var v in this) if (v.Key == key) return v; return null; }
        }

        public ValueList Add(string key)
        {
            var v = new ValueList(key);
            Add(v);
            return v;
        }

        public bool Exists(string key) => this[key] != null;
    }

    /// <summary>A part of a control as drawn: its bounds and its parent and child parts.</summary>
    public class UIElement
    {
        private readonly List<UIElement> _children = new List<UIElement>();

        public UIElement(UIElement parent, Rectangle rect, object context = null)
        {
            Parent = parent;
            Rect = rect;
            Context = context;
            parent?._children.Add(this);
        }

        public UIElement Parent { get; }

        /// <summary>This part or the nearest part around it of <paramref name="type"/>, or null.</summary>
        public UIElement GetAncestor(Type type)
        {
            for (var e = this; e != null; e = e.Parent) if (type.IsInstanceOfType(e)) return e;
            return null;
        }
        public Rectangle Rect { get; set; }
        public object Context { get; }
        public IList<UIElement> ChildElements => _children;
        public Control Control { get; internal set; }

        /// <summary>The innermost part at the point, or null when the point is outside.</summary>
        public UIElement ElementFromPoint(Point point)
        {
            if (!Rect.Contains(point)) return null;
            foreach (var child in _children)
            {
                var hit = child.ElementFromPoint(point);
                if (hit != null) return hit;
            }
            return this;
        }

        /// <summary>The context object of <typeparamref name="T"/> of this part or the nearest part around it.</summary>
        public T GetContext<T>() where T : class
        {
            for (var e = this; e != null; e = e.Parent)
                if (e.Context is T t) return t;
            return null;
        }

        public object GetContext(Type type)
        {
            for (var e = this; e != null; e = e.Parent)
                if (e.Context != null && type.IsInstanceOfType(e.Context)) return e.Context;
            return null;
        }
    }

    /// <summary>A condition a value is tested against.</summary>
    public interface ICondition
    {
        bool IsConditionMet(object target, object context);
    }

    /// <summary>
    /// Only Equals exists in this stub. Infragistics also has other operators, such as NotEquals
    /// and GreaterThan, and IsConditionMet below never reads Operator.
    /// </summary>
    public enum ConditionOperator { Equals }

    /// <summary>Holds when the value compares to the given one as the operator says.</summary>
    public class OperatorCondition : ICondition
    {
        public OperatorCondition(ConditionOperator conditionOperator, object compareValue, bool caseSensitive, Type dataType)
        {
            Operator = conditionOperator; CompareValue = compareValue; CaseSensitive = caseSensitive; DataType = dataType;
        }

        public ConditionOperator Operator { get; }
        public object CompareValue { get; }
        public bool CaseSensitive { get; }
        public Type DataType { get; }

        public bool IsConditionMet(object target, object context)
        {
            if (DataType == typeof(string) || target is string || CompareValue is string)
                return string.Equals(Convert.ToString(target), Convert.ToString(CompareValue),
                    CaseSensitive ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase);
            return Equals(target, CompareValue);
        }
    }

    /// <summary>Appearances each applied when its condition holds.</summary>
    public class ConditionValueAppearance
    {
        private readonly List<KeyValuePair<ICondition, Appearance>> _entries = new List<KeyValuePair<ICondition, Appearance>>();

        public ConditionValueAppearance() { }

        public ConditionValueAppearance(ICondition[] conditions, Appearance[] appearances)
        {
            for (int i = 0; i < conditions.Length && i < appearances.Length; i++) Add(conditions[i], appearances[i]);
        }

        public void Add(ICondition condition, Appearance appearance) => _entries.Add(new KeyValuePair<ICondition, Appearance>(condition, appearance));

        /// <summary>The appearance of the first condition the value meets, or null.</summary>
        internal Appearance Resolve(object value, object context)
        {
            foreach (var e in _entries) if (e.Key.IsConditionMet(value, context)) return e.Value;
            return null;
        }

    }
}
