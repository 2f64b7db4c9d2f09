/*
 * Builds a FlowDocument from the HTML set through the HtmlBody attached property and assigns it to
 * a FlowDocumentScrollViewer or RichTextBox. A change to HtmlBody, BaseFontSize or
 * UnwrapTrackingRedirects runs the same handler. For a FrameworkElement with non-blank HTML,
 * conversion is deferred to Background dispatcher priority, and bodies of 14000 characters or more
 * are first reduced to plain text on a thread-pool thread and shown without HTML formatting. Each
 * deferred step checks that HtmlBody and the unwrap flag still hold the captured values, and drops
 * the result for outdated input.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using caltaVan.UI.NewsFeed.Utils;

namespace caltaVan.Behaviors
{
    /// <summary>
    /// <see cref="FlowDocumentScrollViewer.Document"/> is not dependency-bound in WPF; newsfeed detail
    /// pages bind HTML here instead, with <see cref="HtmlToFlowDocumentConverter"/> building sections.
    /// </summary>
    public static class HtmlDocumentBehavior
    {
        /// <summary>
        /// Null by default; null or blank values are converted synchronously, so an old document is
        /// replaced without delay.
        /// </summary>
        public static readonly DependencyProperty HtmlBodyProperty =
            DependencyProperty.RegisterAttached(
                "HtmlBody",
                typeof(string),
                typeof(HtmlDocumentBehavior),
                new PropertyMetadata(null, OnDependencyPropertyChanged));

        /// <summary>
        /// Base size passed to every converter call; 12 when unset.
        /// </summary>
        public static readonly DependencyProperty BaseFontSizeProperty =
            DependencyProperty.RegisterAttached(
                "BaseFontSize",
                typeof(double),
                typeof(HtmlDocumentBehavior),
                new PropertyMetadata(12.0, OnDependencyPropertyChanged));

        /// <summary>
        /// When true, HTML conversion unwraps known email tracking / partner redirect anchors so
        /// hyperlinks point at the intended destination.
        /// </summary>
        public static readonly DependencyProperty UnwrapTrackingRedirectsProperty =
            DependencyProperty.RegisterAttached(
                "UnwrapTrackingRedirects",
                typeof(bool),
                typeof(HtmlDocumentBehavior),
                new PropertyMetadata(false, OnDependencyPropertyChanged));

        public static string GetHtmlBody(DependencyObject obj) => (string)obj.GetValue(HtmlBodyProperty);

        public static void SetHtmlBody(DependencyObject obj, string value) =>
            obj.SetValue(HtmlBodyProperty, value);

        public static double GetBaseFontSize(DependencyObject obj) => (double)obj.GetValue(BaseFontSizeProperty);

        public static void SetBaseFontSize(DependencyObject obj, double value) =>
            obj.SetValue(BaseFontSizeProperty, value);

        public static bool GetUnwrapTrackingRedirects(DependencyObject obj) =>
            (bool)obj.GetValue(UnwrapTrackingRedirectsProperty);

        public static void SetUnwrapTrackingRedirects(DependencyObject obj, bool value) =>
            obj.SetValue(UnwrapTrackingRedirectsProperty, value);

        private static void OnDependencyPropertyChanged(
            DependencyObject d,
            DependencyPropertyChangedEventArgs e)
        {
            var html = GetHtmlBody(d);
            // Non-FrameworkElement targets are converted synchronously on the calling thread.
            if (d is not FrameworkElement fe)
            {
                ApplyDocument(d, html);
                return;
            }

            // Blank HTML skips the deferral, so the converter's result for empty input replaces
            // the current document immediately.
            if (string.IsNullOrWhiteSpace(html))
            {
                ApplyDocument(d, html);
                return;
            }

            // Captured on the UI thread, so both the background work and the later checks compare
            // against the values from this change.
            var capturedHtml = html;
            var capturedUnwrap = GetUnwrapTrackingRedirects(fe);
            // Length counts UTF-16 chars: a 14000-character body takes the plain-text path, while
            // a 13999-character one takes the full HTML path.
            const int heavyBodyThreshold = 14000;
            if (capturedHtml.Length >= heavyBodyThreshold)
            {
                // Only ToPlainText runs off the UI thread. The FlowDocument is built inside
                // BeginInvoke because WPF document objects belong to the dispatcher thread.
                _ = Task.Run(() =>
                {
                    var plain =
                        UI.NewsFeed.Converters.HtmlToPlainTextConverter.ToPlainText(capturedHtml);
                    fe.Dispatcher.BeginInvoke(
                        System.Windows.Threading.DispatcherPriority.Background,
                        () =>
                        {
                            // Drops the result if HtmlBody changed while the text was being
                            // extracted, so an older body never overwrites a newer one.
                            if (!string.Equals(
                                    GetHtmlBody(fe),
                                    capturedHtml,
                                    StringComparison.Ordinal))
                                return;
                            if (GetUnwrapTrackingRedirects(fe) != capturedUnwrap)
                                return;
                            // Passed to the converter as its fallback brush; null when the value
                            // is not a Brush.
                            var fallbackBrush = fe.GetValue(System.Windows.Controls.Control.ForegroundProperty) as Brush;
                            var doc = HtmlToFlowDocumentConverter.FromPlainText(
                                plain,
                                fallbackBrush,
                                GetBaseFontSize(fe));
                            AssignDocument(fe, doc);
                        });
                });
                return;
            }

            // Even small bodies wait for Background priority, so layout and input run first.
            // BaseFontSize is read when this runs, not captured.
            fe.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Background, () =>
            {
                if (!string.Equals(
                        GetHtmlBody(fe),
                        capturedHtml,
                        StringComparison.Ordinal))
                    return;
                if (GetUnwrapTrackingRedirects(fe) != capturedUnwrap)
                    return;
                var fallbackBrush = fe.GetValue(System.Windows.Controls.Control.ForegroundProperty) as Brush;
                // Rereads the unwrap flag, which the check above has just confirmed still equals
                // capturedUnwrap.
                var opts = new HtmlToFlowDocumentConverter.FlowDocumentConversionOptions(
                    GetUnwrapTrackingRedirects(fe));
                var doc = HtmlToFlowDocumentConverter.Convert(
                    capturedHtml,
                    fallbackBrush,
                    GetBaseFontSize(fe),
                    opts);
                AssignDocument(fe, doc);
            });
        }

        /// <summary>
        /// Synchronous path. For a non-FrameworkElement it reads no foreground and uses default
        /// conversion options.
        /// </summary>
        private static void ApplyDocument(DependencyObject d, string html)
        {
            var baseSize = GetBaseFontSize(d);
            Brush fallbackBrush = null;
            if (d is FrameworkElement fe)
                fallbackBrush = fe.GetValue(System.Windows.Controls.Control.ForegroundProperty) as Brush;

            var opts = d is FrameworkElement fe2
                ? new HtmlToFlowDocumentConverter.FlowDocumentConversionOptions(
                    GetUnwrapTrackingRedirects(fe2))
                : default;
            var doc = HtmlToFlowDocumentConverter.Convert(html, fallbackBrush, baseSize, opts);
            AssignDocument(d, doc);
        }

        /// <summary>
        /// Only FlowDocumentScrollViewer and RichTextBox receive the document; any other target is
        /// left unchanged.
        /// </summary>
        private static void AssignDocument(DependencyObject d, FlowDocument document)
        {
            if (d is FlowDocumentScrollViewer viewer)
            {
                viewer.Document = document;
                return;
            }

            if (d is System.Windows.Controls.RichTextBox rich)
                rich.Document = document;
        }
    }
}
