/*
 * Holds the editable look of a hot key button (caption, back and fore colors, font) and keeps
 * several views of the same values in step. The serialized Font string is the master value. The
 * family, size, bold and italic parts rebuild it through ApplyFontParts and are refilled from it
 * by SyncFontPartsFromSerialized, and _isSyncingFontParts stops each from re-triggering the other.
 * The color hex strings and the selected color options mirror each other in the same way, guarded
 * by _isSyncingColorOptions. Each font or caption change recomputes the WPF preview font values
 * and whether the caption overflows the preview box. LoadFrom and ApplyTo copy values between a
 * Hotkey and this model.
 */
using System.Collections.ObjectModel;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using CommunityToolkit.Mvvm.ComponentModel;
using caltaVan.UI.HotKeysForm;
using caltaVan.UI.HotKeysForm.Entities;
using caltaVan.UI.Util;

namespace caltaVan.UI.HotKeyControls;

public class HotKeyButtonAppearanceViewModel : ObservableObject
{
    public const double PreviewWidth = 104.0;
    public const double PreviewHeight = 28.0;
    public const double DefaultPreviewFontSize = 9.0;
    
    /// <summary>
    /// Starting entries for the label (fore) color picker; colors outside this list are appended at
    /// run time, named by their hex.
    /// </summary>
    private static readonly HotKeyNamedColorOption[] DefaultLabelColorOptions =
    [
        new("White", "#FFFFFF"),
        new("Black", "#000000"),
        new("Dark Grey", "#2B2B2B"),
        new("Light Grey", "#D0D0D0"),
        new("Red", "#E74C3C"),
        new("Green", "#27AE60")
    ];

    /// <summary>
    /// Starting entries for the button (back) color picker, grown the same way as the label list.
    /// </summary>
    private static readonly HotKeyNamedColorOption[] DefaultButtonColorOptions =
    [
        new("Light Green", "#39FF14"),
        new("Green", "#27AE60"),
        new("Red", "#E74C3C"),
        new("Blue", "#3498DB"),
        new("Dark Grey", "#2B2B2B"),
        new("Light Grey", "#D0D0D0"),
        new("White", "#FFFFFF"),
        new("Black", "#000000"),
    ];
    
    public ObservableCollection<string> FontFamilyOptions { get; } = [];
    
    public ObservableCollection<HotKeyNamedColorOption> LabelColorOptions { get; } = [];

    public ObservableCollection<HotKeyNamedColorOption> ButtonColorOptions { get; } = [];

    /// <summary>
    /// Stay null until the constructor's sync calls pick the options that match the default colors.
    /// </summary>
    private HotKeyNamedColorOption _selectedLabelColorOption = null!;
    private HotKeyNamedColorOption _selectedButtonColorOption = null!;

    public HotKeyButtonAppearanceViewModel()
    {
        foreach (var familyName in AvailableFontFamilies)
            FontFamilyOptions.Add(familyName);

        foreach (var option in DefaultLabelColorOptions)
            LabelColorOptions.Add(option);

        foreach (var option in DefaultButtonColorOptions)
            ButtonColorOptions.Add(option);

        // The setters only react to changes, so the constructor matches the selected options,
        // family list and preview values to the field defaults by hand.
        SyncSelectedLabelColorOption(_foreColor);
        SyncSelectedButtonColorOption(_backColor);
        EnsureFontFamilyOption(_fontFamilyName);
        UpdateFontMetrics();
    }

    public static IReadOnlyList<string> AvailableFontFamilies { get; } =
        ["Segoe UI", "Arial", "Calibri", "Consolas", "Courier New", "Tahoma", "Times New Roman", "Verdana"];

    private string _caption = string.Empty;
    public string Caption
    {
        get => _caption;
        set
        {
            // SetProperty returns false when the value is unchanged, so the overflow check runs
            // only on a real change.
            if (!SetProperty(ref _caption, value))
                return;

            UpdateCaptionMetrics();
        }
    }

    private string _backColor = "#3498DB";
    public string BackColor
    {
        get => _backColor;
        set
        {
            if (!SetProperty(ref _backColor, value))
                return;

            // A hex that is not in ButtonColorOptions is added as a new option, so the picker can
            // always show the current color.
            SyncSelectedButtonColorOption(value);
        }
    }

    private string _foreColor = "#FFFFFF";
    public string ForeColor
    {
        get => _foreColor;
        set
        {
            if (!SetProperty(ref _foreColor, value))
                return;

            SyncSelectedLabelColorOption(value);
        }
    }
    
    public HotKeyNamedColorOption SelectedLabelColorOption
    {
        get => _selectedLabelColorOption;
        set
        {
            // A null selection, or a change made while the selection is being synced from
            // ForeColor, does not write back to ForeColor.
            if (!SetProperty(ref _selectedLabelColorOption, value) || value == null || _isSyncingColorOptions)
                return;

            // Compares case-insensitively, so picking an option whose hex differs only in letter
            // case (for example "#ffffff" against "#FFFFFF") keeps the stored string.
            if (string.Equals(ForeColor, value.ColorHex, StringComparison.OrdinalIgnoreCase))
                return;

            ForeColor = value.ColorHex;
        }
    }

    public HotKeyNamedColorOption SelectedButtonColorOption
    {
        get => _selectedButtonColorOption;
        set
        {
            if (!SetProperty(ref _selectedButtonColorOption, value) || value == null || _isSyncingColorOptions)
                return;

            if (string.Equals(BackColor, value.ColorHex, StringComparison.OrdinalIgnoreCase))
                return;

            BackColor = value.ColorHex;
        }
    }

    /// <summary>
    /// Default serialized font is Segoe UI, 9 pt, regular. The part fields below are initialised to
    /// match it by hand, because the constructor does not parse this string.
    /// </summary>
    private string _font = HotKeysUtility.FontSerializeToString(
        new Font("Segoe UI", 9.0f, FontStyle.Regular, GraphicsUnit.Point));
    public string Font
    {
        get => _font;
        set
        {
            if (!SetProperty(ref _font, value))
                return;

            // An outside assignment refills the parts from the new string. This step is skipped
            // while a part sync is in progress, so the parts and the string do not feed each
            // other.
            if (!_isSyncingFontParts)
                SyncFontPartsFromSerialized();

            UpdateFontMetrics();
            UpdateCaptionMetrics();
        }
    }

    private string _fontFamilyName = "Segoe UI";
    public string FontFamilyName
    {
        get => _fontFamilyName;
        set
        {
            if (!SetProperty(ref _fontFamilyName, value))
                return;

            // Adds an unlisted family name to the options before the string is rebuilt, so the
            // family picker can show it.
            EnsureFontFamilyOption(value);
            ApplyFontParts();
        }
    }

    private decimal _fontSize = 9m;
    public decimal FontSize
    {
        get => _fontSize;
        set
        {
            if (!SetProperty(ref _fontSize, value))
                return;

            ApplyFontParts();
        }
    }

    private bool _fontBold;
    public bool FontBold
    {
        get => _fontBold;
        set
        {
            if (!SetProperty(ref _fontBold, value))
                return;

            ApplyFontParts();
        }
    }

    private bool _fontItalic;
    public bool FontItalic
    {
        get => _fontItalic;
        set
        {
            if (!SetProperty(ref _fontItalic, value))
                return;

            ApplyFontParts();
        }
    }

    /// <summary>
    /// WPF-side copies of the font for the preview. Only UpdateFontMetrics writes them, through the
    /// private setters.
    /// </summary>
    private System.Windows.Media.FontFamily _previewFontFamily = new("Segoe UI");
    public System.Windows.Media.FontFamily PreviewFontFamily
    {
        get => _previewFontFamily;
        private set => SetProperty(ref _previewFontFamily, value);
    }

    /// <summary>
    /// Starts from the 9 pt default passed through HotKeysUtility.ToWpfFontSize, the same
    /// conversion UpdateFontMetrics applies.
    /// </summary>
    private double _previewFontSize = HotKeysUtility.ToWpfFontSize(DefaultPreviewFontSize);
    public double PreviewFontSize
    {
        get => _previewFontSize;
        private set => SetProperty(ref _previewFontSize, value);
    }

    private System.Windows.FontWeight _previewFontWeight = System.Windows.FontWeights.Normal;
    public System.Windows.FontWeight PreviewFontWeight
    {
        get => _previewFontWeight;
        private set => SetProperty(ref _previewFontWeight, value);
    }

    private System.Windows.FontStyle _previewFontStyle = System.Windows.FontStyles.Normal;
    public System.Windows.FontStyle PreviewFontStyle
    {
        get => _previewFontStyle;
        private set => SetProperty(ref _previewFontStyle, value);
    }

    /// <summary>
    /// True when the caption measured in the current font exceeds the 104 by 28 preview box.
    /// </summary>
    private bool _isCaptionTooLong;
    public bool IsCaptionTooLong
    {
        get => _isCaptionTooLong;
        private set => SetProperty(ref _isCaptionTooLong, value);
    }

    /// <summary>
    /// With no button primitive the whole model is reset. Blank colors fall back to the defaults,
    /// and a blank font string resets only the font. Caption, colors and font are each set through
    /// their setters, so the options and metrics follow.
    /// </summary>
    public void LoadFrom(Hotkey hotkey)
    {
        var primitive = hotkey.HotKeyButtonPrimitive;
        if (primitive == null)
        {
            Reset();
            return;
        }

        Caption = primitive.Caption ?? string.Empty;
        BackColor = string.IsNullOrWhiteSpace(primitive.BackColorString) ? "#3498DB" : primitive.BackColorString;
        ForeColor = string.IsNullOrWhiteSpace(primitive.ForeColorString) ? "#FFFFFF" : primitive.ForeColorString;

        if (string.IsNullOrWhiteSpace(primitive.FontString))
        {
            ResetFontToDefault();
            return;
        }

        Font = primitive.FontString;
    }

    /// <summary>
    /// Restores the same defaults the fields start with.
    /// </summary>
    public void Reset()
    {
        Caption = string.Empty;
        BackColor = "#3498DB";
        ForeColor = "#FFFFFF";
        ResetFontToDefault();
    }

    private void ResetFontToDefault()
    {
        Font = HotKeysUtility.FontSerializeToString(
            new Font("Segoe UI", 9.0f, FontStyle.Regular, GraphicsUnit.Point));
    }

    /// <summary>
    /// Rebuilds the serialized Font from the four parts. A blank family becomes Segoe UI, and a
    /// size of zero or less becomes 9. Bold and italic are OR-ed into the style, so both set gives
    /// Bold|Italic. If the Font constructor throws ArgumentException, the default font is used. The
    /// field is written through SetProperty rather than the Font setter, so the parts are not
    /// re-parsed and keep what the user entered.
    /// </summary>
    private void ApplyFontParts()
    {
        // Returns while the parts are being filled from the serialized string, so those part
        // changes do not rebuild Font.
        if (_isSyncingFontParts)
            return;

        var familyName = string.IsNullOrWhiteSpace(_fontFamilyName) ? "Segoe UI" : _fontFamilyName;
        var fontSize = _fontSize > 0 ? (float)_fontSize : 9.0f;
        var fontStyle = FontStyle.Regular;
        if (_fontBold)
            fontStyle |= FontStyle.Bold;

        if (_fontItalic)
            fontStyle |= FontStyle.Italic;

        Font font;
        try
        {
            font = new Font(familyName, fontSize, fontStyle, GraphicsUnit.Point);
        }
        catch (ArgumentException)
        {
            font = new Font("Segoe UI", 9.0f, FontStyle.Regular, GraphicsUnit.Point);
        }

        using (font)
        {
            var serialized = HotKeysUtility.FontSerializeToString(font);
            // An identical string means nothing changed, so no notification or metric update is
            // done.
            if (_font == serialized)
                return;

            _isSyncingFontParts = true;
            try
            {
                SetProperty(ref _font, serialized);
                UpdateFontMetrics();
                UpdateCaptionMetrics();
            }
            finally
            {
                _isSyncingFontParts = false;
            }
        }
    }

    /// <summary>
    /// Parses the Font string and copies its family, size, bold and italic into the part fields.
    /// The fields are written directly, so the part setters and ApplyFontParts do not fire. A
    /// string that does not parse resets the parts to Segoe UI 9 regular.
    /// </summary>
    private void SyncFontPartsFromSerialized()
    {
        _isSyncingFontParts = true;
        var shouldRewriteFont = false;

        try
        {
            var font = HotKeysUtility.FontDeserializeFromString(Font);
            if (font == null)
            {
                // Direct field writes raise no notification, so each part's change is announced by
                // hand.
                _fontFamilyName = "Segoe UI";
                _fontSize = 9m;
                _fontBold = false;
                _fontItalic = false;
                OnPropertyChanged(nameof(FontFamilyName));
                OnPropertyChanged(nameof(FontSize));
                OnPropertyChanged(nameof(FontBold));
                OnPropertyChanged(nameof(FontItalic));
                return;
            }

            using (font)
            {
                // A font stored in any unit other than points is flagged so that it is rewritten
                // as a point-based string afterwards.
                shouldRewriteFont = font.Unit != GraphicsUnit.Point;
                // Holds the result of GetFontPointSize at 96 DPI, which becomes FontSize.
                var pixelSize = (float)HotKeysUtility.GetFontPointSize(font, 96.0);
                SetProperty(ref _fontFamilyName, font.FontFamily.Name);
                EnsureFontFamilyOption(_fontFamilyName);
                SetProperty(ref _fontSize, (decimal)pixelSize);
                SetProperty(ref _fontBold, font.Bold);
                SetProperty(ref _fontItalic, font.Italic);
            }
        }
        finally
        {
            _isSyncingFontParts = false;
        }

        // Has to run after the finally block clears _isSyncingFontParts, because ApplyFontParts
        // returns at once while the flag is set.
        if (shouldRewriteFont)
            ApplyFontParts();
    }

    /// <summary>
    /// Turns the serialized font into the WPF preview family, size, weight and style. A string that
    /// does not parse gives the Segoe UI 9 defaults.
    /// </summary>
    private void UpdateFontMetrics()
    {
        var font = HotKeysUtility.FontDeserializeFromString(Font);
        if (font == null)
        {
            PreviewFontFamily = new System.Windows.Media.FontFamily("Segoe UI");
            PreviewFontSize = HotKeysUtility.ToWpfFontSize(DefaultPreviewFontSize);
            PreviewFontWeight = System.Windows.FontWeights.Normal;
            PreviewFontStyle = System.Windows.FontStyles.Normal;
            return;
        }

        using (font)
        {
            PreviewFontFamily = new System.Windows.Media.FontFamily(font.FontFamily.Name);
            PreviewFontSize = HotKeysUtility.ToWpfFontSize(HotKeysUtility.GetFontPointSize(font, 96.0));
            PreviewFontWeight = font.Bold ? System.Windows.FontWeights.Bold : System.Windows.FontWeights.Normal;
            PreviewFontStyle = font.Italic ? System.Windows.FontStyles.Italic : System.Windows.FontStyles.Normal;
        }
    }

    /// <summary>
    /// Creates the button primitive when it is missing, copies all four values into it, and also
    /// uses the caption as the hotkey's Name.
    /// </summary>
    public void ApplyTo(Hotkey hotkey)
    {
        hotkey.HotKeyButtonPrimitive ??= new HotKeyButtonPrimitive();
        hotkey.HotKeyButtonPrimitive.Caption = Caption;
        hotkey.HotKeyButtonPrimitive.BackColorString = BackColor;
        hotkey.HotKeyButtonPrimitive.ForeColorString = ForeColor;
        hotkey.HotKeyButtonPrimitive.FontString = Font;
        hotkey.Name = Caption;
    }

    /// <summary>
    /// An empty caption is never too long. Otherwise the caption is measured with the current font
    /// inside the preview size. For example, a width of 120 (over 104) or a width of 90 with a
    /// height of 30 (over 28) sets the flag. A measured width of 0 always clears it.
    /// </summary>
    private void UpdateCaptionMetrics()
    {
        if (string.IsNullOrEmpty(Caption))
        {
            IsCaptionTooLong = false;
            return;
        }

        var font = HotKeysUtility.FontDeserializeFromString(Font);
        var textSize = HotKeysUtility.GetRenderedTextSize(
            Caption,
            font,
            new Size((int)PreviewWidth, (int)PreviewHeight));

        IsCaptionTooLong = textSize.Width > 0 &&
            (textSize.Width > PreviewWidth || textSize.Height > PreviewHeight);
    }
    
    /// <summary>
    /// Re-entrancy guards for the font sync and the color sync paths.
    /// </summary>
    private bool _isSyncingFontParts;
    private bool _isSyncingColorOptions;

    /// <summary>
    /// Finds the label option whose hex matches case-insensitively, or appends a new one named by
    /// its hex. The field is set directly so the public setter does not write back to ForeColor.
    /// While the flag is set, any selection change pushed by a bound control during this call is
    /// ignored too.
    /// </summary>
    private void SyncSelectedLabelColorOption(string colorHex)
    {
        _isSyncingColorOptions = true;
        try
        {
            var option = FindColorOption(LabelColorOptions, colorHex);
            if (option == null)
            {
                option = new HotKeyNamedColorOption(colorHex, colorHex);
                LabelColorOptions.Add(option);
            }

            // Skips the change notification when the matching option is already selected.
            if (!ReferenceEquals(_selectedLabelColorOption, option))
                SetProperty(ref _selectedLabelColorOption, option, nameof(SelectedLabelColorOption));
        }
        finally
        {
            _isSyncingColorOptions = false;
        }
    }

    /// <summary>
    /// Same matching and appending as the label sync, for the button color list and BackColor.
    /// </summary>
    private void SyncSelectedButtonColorOption(string colorHex)
    {
        _isSyncingColorOptions = true;
        try
        {
            var option = FindColorOption(ButtonColorOptions, colorHex);
            if (option == null)
            {
                option = new HotKeyNamedColorOption(colorHex, colorHex);
                ButtonColorOptions.Add(option);
            }

            if (!ReferenceEquals(_selectedButtonColorOption, option))
                SetProperty(ref _selectedButtonColorOption, option, nameof(SelectedButtonColorOption));
        }
        finally
        {
            _isSyncingColorOptions = false;
        }
    }

    /// <summary>
    /// Blank names are ignored, and names already present in any letter case are not added again.
    /// </summary>
    private void EnsureFontFamilyOption(string familyName)
    {
        if (string.IsNullOrWhiteSpace(familyName))
            return;

        if (FontFamilyOptions.Any(f => string.Equals(f, familyName, StringComparison.OrdinalIgnoreCase)))
            return;

        FontFamilyOptions.Add(familyName);
    }

    /// <summary>
    /// Returns the first option whose hex matches case-insensitively, or null when none matches.
    /// </summary>
    private static HotKeyNamedColorOption? FindColorOption(IEnumerable<HotKeyNamedColorOption> options, string colorHex)
        => options.FirstOrDefault(o => string.Equals(o.ColorHex, colorHex, StringComparison.OrdinalIgnoreCase));
}
