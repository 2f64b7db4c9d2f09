/*
 * Highlights the tier input boxes of a feed settings window, field by field, when a value drifts
 * from its captured default or belongs to the active tier. Setting the public attached flag on a
 * TextBox creates a private attachment and stores it on that box. The attachment resolves its
 * tier, property and default from the DataContext, the owning window and the Tag. It then watches
 * the tier's and the settings' change events to repaint the background and border.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace caltaVan.UI.MicrostructureFeed {
    /// <summary>
    /// Per-cell tier-diff chrome for the sensitivity tier fields of MicrostructureFeedSettings (TierLow/TierMid/TierHigh).
    /// Each TextBox carries a Tag of the form "td:{L|M|H}:{PropertyName}"; the per-cell attachment subscribes to the
    /// corresponding tier's PropertyChanged and highlights the field background and border when the live value diverges
    /// from the window's captured default, or marks the border when the tier is the active one.
    /// </summary>
    public static class MicrostructureFeedTierDiffChrome {
        
        /// <summary>
        /// Static brushes are frozen so one instance can be shared by every attached TextBox.
        /// </summary>
        private static readonly Brush ModifiedBrush       = Freeze(new SolidColorBrush(Color.FromRgb(0xC9, 0xA2, 0x27)));
        private static readonly Brush NormalBrush         = Freeze(new SolidColorBrush(Color.FromRgb(0x55, 0x55, 0x55)));
        private static readonly Brush ActiveBrush         = Freeze(new SolidColorBrush(Color.FromRgb(0x5A, 0x9F, 0xFF)));
        private static readonly Brush FieldBackgroundModified = Freeze(new SolidColorBrush(Color.FromRgb(0x54, 0x4C, 0x28)));

        /// <summary>
        /// Holds each TextBox's own attachment so Detach can find it again, dispose it and clear
        /// it.
        /// </summary>
        private static readonly DependencyProperty AttachmentProperty =
            DependencyProperty.RegisterAttached(
                "TierDiffAttachment",
                typeof(TierDiffAttachment),
                typeof(MicrostructureFeedTierDiffChrome),
                new PropertyMetadata(null));

        /// <summary>
        /// Public switch: going from false to true attaches chrome, and going from true to false
        /// removes it.
        /// </summary>
        public static readonly DependencyProperty EnableTierDiffChromeProperty =
            DependencyProperty.RegisterAttached(
                "EnableTierDiffChrome",
                typeof(bool),
                typeof(MicrostructureFeedTierDiffChrome),
                new FrameworkPropertyMetadata(false, OnEnableTierDiffChromeChanged));

        public static void SetEnableTierDiffChrome(TextBox element, bool value) =>
            element.SetValue(EnableTierDiffChromeProperty, value);

        public static bool GetEnableTierDiffChrome(TextBox element) =>
            (bool)element.GetValue(EnableTierDiffChromeProperty);

        private static void OnEnableTierDiffChromeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            if (d is not TextBox tb) {
                return;
            }
            // The old value is handled before the new one, so a true-to-true refresh would still
            // leave only one attachment.
            if (e.OldValue is bool oldOn && oldOn) {
                Detach(tb);
            }
            if (e.NewValue is bool newOn && newOn) {
                Attach(tb);
            }
        }

        private static void Attach(TextBox tb) {
            // Detaching first means repeated attaches never stack handlers on the same TextBox.
            Detach(tb);
            var attachment = new TierDiffAttachment(tb);
            tb.SetValue(AttachmentProperty, attachment);
            attachment.Register();
        }

        private static void Detach(TextBox tb) {
            if (tb.GetValue(AttachmentProperty) is TierDiffAttachment existing) {
                existing.Dispose();
                tb.ClearValue(AttachmentProperty);
            }
        }

        private static T Freeze<T>(T brush) where T : Freezable {
            brush.Freeze();
            return brush;
        }

        private sealed class TierDiffAttachment : IDisposable {
            private readonly TextBox _tb;
            private readonly RoutedEventHandler _loadedHandler;
            private MicrostructureFeedSettings? _settings;
            private MicrostructureFeedSensitivityTier? _tier;
            private MicrostructureFeedSensitivityTier? _tierDefault;
            private System.Reflection.PropertyInfo? _property;

            public TierDiffAttachment(TextBox tb) {
                _tb = tb;
                _loadedHandler = OnLoaded;
            }

            /// <summary>
            /// If the box is already loaded, Loaded will not fire again, so subscription is tried
            /// right away; otherwise it waits for Loaded.
            /// </summary>
            public void Register() {
                _tb.Loaded += _loadedHandler;
                _tb.DataContextChanged += OnDataContextChanged;
                if (_tb.IsLoaded) {
                    TrySubscribe();
                }
            }

            /// <summary>
            /// Tearing down in this order drops the model subscriptions and local chrome before the
            /// TextBox events that could re-create them.
            /// </summary>
            public void Dispose() {
                Unsubscribe();
                ResetLocalChrome();
                _tb.Loaded -= _loadedHandler;
                _tb.DataContextChanged -= OnDataContextChanged;
            }

            private void OnLoaded(object sender, RoutedEventArgs e) {
                TrySubscribe();
            }

            private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e) {
                TrySubscribe();
            }

            /// <summary>
            /// Every attempt starts from a clean state. A DataContext change therefore never leaves
            /// handlers on the old settings. If any lookup below fails, the box keeps its styled
            /// look and no handlers.
            /// </summary>
            private void TrySubscribe() {
                Unsubscribe();
                ResetLocalChrome();
                _settings = _tb.DataContext as MicrostructureFeedSettings;
                if (_settings == null) {
                    return;
                }
                // Window.GetWindow returns null until the box sits in a window's tree, which is
                // one reason the Loaded retry exists.
                if (Window.GetWindow(_tb) is not MicrostructureFeedSettingsWindow vm) {
                    return;
                }
                if (!TryParseTag(_tb.Tag as string, out var colLetter, out var propName)) {
                    return;
                }

                // The lookup ignores case, so a tag such as "td:l:gtpctmin" still resolves. Change
                // events are later matched against the property's real Name, not the tag text.
                _property = typeof(MicrostructureFeedSensitivityTier).GetProperty(
                    propName,
                    System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.IgnoreCase);
                if (_property == null) {
                    return;
                }

                _tier = colLetter switch {
                    "L" => _settings.TierLow,
                    "M" => _settings.TierMid,
                    "H" => _settings.TierHigh,
                    _ => null
                };
                _tierDefault = colLetter switch {
                    "L" => vm.TierDefaultLow,
                    "M" => vm.TierDefaultMid,
                    "H" => vm.TierDefaultHigh,
                    _ => null
                };
                if (_tier == null || _tierDefault == null) {
                    return;
                }

                // Only the live tier and the settings are watched. The captured default is read on
                // each update but raises no repaint itself.
                _tier.PropertyChanged += OnTierPropertyChanged;
                _settings.PropertyChanged += OnSettingsPropertyChanged;
                UpdateChrome();
            }

            /// <summary>
            /// ClearValue rather than assigning brushes lets style or theme values show through
            /// again.
            /// </summary>
            private void ResetLocalChrome() {
                _tb.ClearValue(Control.BorderBrushProperty);
                _tb.ClearValue(Control.BorderThicknessProperty);
                _tb.ClearValue(Control.BackgroundProperty);
            }

            /// <summary>
            /// Nulling the fields makes UpdateChrome a no-op until the next successful
            /// TrySubscribe.
            /// </summary>
            private void Unsubscribe() {
                if (_tier != null) {
                    _tier.PropertyChanged -= OnTierPropertyChanged;
                }
                if (_settings != null) {
                    _settings.PropertyChanged -= OnSettingsPropertyChanged;
                }
                _tier = null;
                _tierDefault = null;
                _settings = null;
                _property = null;
            }

            // Tag format: "td:L:GtPctMin" — second part tells which tier (L/M/H), third part is the property name.
            private static bool TryParseTag(string? tag, out string colLetter, out string propertyName) {
                // Worked cases: "td:l: GtPctMin" gives "L" and "GtPctMin" and returns true.
                // "td:X:Foo" fails on the letter. "td:L" fails with two parts. "td:L:" fails on
                // the empty name.
                colLetter = "";
                propertyName = "";
                if (string.IsNullOrWhiteSpace(tag)) {
                    return false;
                }
                var parts = tag.Split(':');
                if (parts.Length != 3) {
                    return false;
                }
                if (!string.Equals(parts[0], "td", StringComparison.OrdinalIgnoreCase)) {
                    return false;
                }
                colLetter = parts[1].Trim().ToUpperInvariant();
                propertyName = parts[2].Trim();
                return colLetter is "L" or "M" or "H" && !string.IsNullOrEmpty(propertyName);
            }

            private void OnTierPropertyChanged(object? sender, PropertyChangedEventArgs e) {
                // A null or empty PropertyName signals that all properties changed, so it also
                // triggers a repaint.
                if (e.PropertyName == _property?.Name || string.IsNullOrEmpty(e.PropertyName)) {
                    UpdateChrome();
                }
            }

            private void OnSettingsPropertyChanged(object? sender, PropertyChangedEventArgs e) {
                // Only the active-tier indicators matter here, because other settings changes
                // cannot alter this field's chrome.
                if (e.PropertyName is nameof(MicrostructureFeedSettings.IsLowActive)
                    or nameof(MicrostructureFeedSettings.IsMidActive)
                    or nameof(MicrostructureFeedSettings.IsHighActive)
                    or nameof(MicrostructureFeedSettings.ActiveSensitivityColumn)) {
                    UpdateChrome();
                }
            }

            private void UpdateChrome() {
                if (_property == null || _tier == null || _tierDefault == null || _settings == null) {
                    return;
                }
                // Both values come back boxed through reflection. The field counts as modified
                // when either numeric helper reports a difference.
                var currentValue = _property.GetValue(_tier);
                var defaultValue = _property.GetValue(_tierDefault);
                var isDiff = MicrostructureNumericDiff.DoublesDiffer(currentValue, defaultValue)
                          || MicrostructureNumericDiff.IntegersDiffer(currentValue, defaultValue);

                // Background reflects only the diff state, independent of whether the tier is
                // active.
                if (isDiff) {
                    _tb.Background = FieldBackgroundModified;
                } else {
                    _tb.ClearValue(Control.BackgroundProperty);
                }

                // Active wins the border. For example, an active, modified field gets the modified
                // background with the active border at 1.5.
                if (IsColumnActive(_settings, _tier)) {
                    _tb.BorderBrush = ActiveBrush;
                    _tb.BorderThickness = new Thickness(1.5);
                    return;
                }
                // Inactive fields use the modified border at 1.5 when changed, else the normal
                // border at 1.
                _tb.BorderBrush = isDiff ? ModifiedBrush : NormalBrush;
                _tb.BorderThickness = isDiff ? new Thickness(1.5) : new Thickness(1);
            }

            /// <summary>
            /// Matching is by object identity against the three current tier objects. A tier that
            /// is none of them counts as inactive.
            /// </summary>
            private static bool IsColumnActive(MicrostructureFeedSettings s, MicrostructureFeedSensitivityTier tier) {
                if (ReferenceEquals(tier, s.TierLow)) {
                    return s.IsLowActive;
                }
                if (ReferenceEquals(tier, s.TierMid)) {
                    return s.IsMidActive;
                }
                return ReferenceEquals(tier, s.TierHigh) && s.IsHighActive;
            }
        }
    }
}
