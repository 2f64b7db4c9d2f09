/*
 * Holds what a deck button shows (hot key id, caption, colors and a serialized font) and turns the
 * font string into the WPF font values the preview binds to. Instances come from a Hotkey through
 * FromHotkey, which falls back to default colors and a 9 point Segoe UI font when the stored
 * appearance leaves them blank. Setting FontString is the only path that recomputes the four
 * preview font properties, so Clone and both ApplyFrom overloads assign it rather than copying
 * those values. Every property raises change notifications through ObservableObject.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using caltaVan.UI.HotKeysForm;
using caltaVan.UI.HotKeysForm.Entities;
using caltaVan.UI.Util;
using System.Drawing;
using System.Windows.Media;
using FontFamily = System.Windows.Media.FontFamily;

namespace caltaVan.UI.HotKeyControls.HotKeyDeck
{
    public class HotKeyDeckButtonViewModel : ObservableObject
    {
        private string _caption = string.Empty;
        private string _backColor = "#3498DB";
        private string _foreColor = "#FFFFFF";
        private string _fontString = string.Empty;
        private FontFamily _previewFontFamily = new("Segoe UI");
        /// <summary>
        /// These starting values are the same as the ones UpdateFontMetrics sets when the font
        /// string cannot be read, so a new instance whose FontString is still empty already
        /// previews the fallback font.
        /// </summary>
        private double _previewFontSize = HotKeysUtility.ToWpfFontSize(9);
        private System.Windows.FontWeight _previewFontWeight = System.Windows.FontWeights.Normal;
        private System.Windows.FontStyle _previewFontStyle = System.Windows.FontStyles.Normal;

        /// <summary>
        /// Set only by FromHotkey, Clone and ApplyFrom(Hotkey); the appearance overload leaves it
        /// unchanged.
        /// </summary>
        public Guid HotKeyGuid { get; private set; }

        public string Caption
        {
            get => _caption;
            set => this.SetProperty(ref _caption, value);
        }

        public string BackColor
        {
            get => _backColor;
            set => this.SetProperty(ref _backColor, value);
        }

        public string ForeColor
        {
            get => _foreColor;
            set => this.SetProperty(ref _foreColor, value);
        }

        public string FontString
        {
            get => _fontString;
            set
            {
                // SetProperty returns false when the new string equals the current one, so the
                // font is parsed again only on a real change.
                if (this.SetProperty(ref _fontString, value))
                {
                    this.UpdateFontMetrics();
                }
            }
        }

        public FontFamily PreviewFontFamily
        {
            get => _previewFontFamily;
            private set => this.SetProperty(ref _previewFontFamily, value);
        }

        public double PreviewFontSize
        {
            get => _previewFontSize;
            private set => this.SetProperty(ref _previewFontSize, value);
        }

        public System.Windows.FontWeight PreviewFontWeight
        {
            get => _previewFontWeight;
            private set => this.SetProperty(ref _previewFontWeight, value);
        }

        public System.Windows.FontStyle PreviewFontStyle
        {
            get => _previewFontStyle;
            private set => this.SetProperty(ref _previewFontStyle, value);
        }

        public static HotKeyDeckButtonViewModel FromHotkey(Hotkey hotkey)
        {
            var appearance = hotkey.HotKeyButtonPrimitive;
            // The appearance may be null, in which case every field below takes its fallback.
            var fontString = appearance?.FontString;

            if (string.IsNullOrWhiteSpace(fontString))
            {
                fontString = HotKeysUtility.FontSerializeToString(new Font("Segoe UI", 9, FontStyle.Regular, GraphicsUnit.Point));
            }

            return new HotKeyDeckButtonViewModel
            {
                HotKeyGuid = hotkey.Id,
                Caption = appearance?.Caption ?? hotkey.Name ?? hotkey.Description ?? string.Empty,
                BackColor = string.IsNullOrWhiteSpace(appearance?.BackColorString) ? "#3498DB" : appearance.BackColorString,
                ForeColor = string.IsNullOrWhiteSpace(appearance?.ForeColorString) ? "#FFFFFF" : appearance.ForeColorString,
                FontString = fontString
            };
        }

        public HotKeyDeckButtonViewModel Clone()
        {
            // Preview font values are rebuilt from FontString rather than copied.
            return new HotKeyDeckButtonViewModel
            {
                HotKeyGuid = this.HotKeyGuid,
                Caption = this.Caption,
                BackColor = this.BackColor,
                ForeColor = this.ForeColor,
                FontString = this.FontString
            };
        }

        public void ApplyFrom(Hotkey hotkey)
        {
            // A temporary instance applies the same fallbacks as a new button, then each value is
            // copied onto this one so existing bindings are notified property by property.
            var refreshed = FromHotkey(hotkey);
            this.HotKeyGuid = refreshed.HotKeyGuid;
            this.Caption = refreshed.Caption;
            this.BackColor = refreshed.BackColor;
            this.ForeColor = refreshed.ForeColor;
            this.FontString = refreshed.FontString;
        }

        public void ApplyFrom(HotKeyButtonAppearanceViewModel appearance)
        {
            // Values are copied without FromHotkey's blank checks, so blank colors or fonts from
            // the appearance are kept.
            this.Caption = appearance.Caption;
            this.BackColor = appearance.BackColor;
            this.ForeColor = appearance.ForeColor;
            this.FontString = appearance.Font;
        }

        private void UpdateFontMetrics()
        {
            var font = HotKeysUtility.FontDeserializeFromString(this.FontString);

            // A string that cannot be read resets the preview to the same 9 point Segoe UI
            // defaults the fields start with.
            if (font is null)
            {
                this.PreviewFontFamily = new FontFamily("Segoe UI");
                this.PreviewFontSize = HotKeysUtility.ToWpfFontSize(9);
                this.PreviewFontWeight = System.Windows.FontWeights.Normal;
                this.PreviewFontStyle = System.Windows.FontStyles.Normal;
                return;
            }

            // The System.Drawing font is only read here and is disposed once its values have been
            // copied into WPF types.
            using (font)
            {
                this.PreviewFontFamily = new FontFamily(font.FontFamily.Name);
                this.PreviewFontSize = HotKeysUtility.ToWpfFontSize(HotKeysUtility.GetFontPointSize(font));
                this.PreviewFontWeight = font.Bold ? System.Windows.FontWeights.Bold : System.Windows.FontWeights.Normal;
                this.PreviewFontStyle = font.Italic ? System.Windows.FontStyles.Italic : System.Windows.FontStyles.Normal;
            }
        }
    }
}
