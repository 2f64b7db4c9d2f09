/*
 * Chooses the WPF data template for a toast view model by its runtime type and sizes the toast
 * host to fit it. Templates come from a resource dictionary that is loaded from a component XAML
 * file when the selector is constructed. CreateHostStyle builds a ContentControl style with a
 * fixed width and a measured height. It gets that height by laying out the chosen template
 * offscreen with the view model and clamping the result to a fixed range.
 */
namespace caltaVan.UI.Notifications
{
    using System;
    using System.Windows;
    using System.Windows.Controls;

    public class NotificationToastTemplateSelector : DataTemplateSelector
    {
        private const string GenericTemplateKey = "Template.Notification.Toast";
        private const string MarketTemplateKey = "Template.Notification.Toast.Market";
        private const string OrderTemplateKey = "Template.Notification.Toast.Order";
        private const string AlarmTemplateKey = "Template.Notification.Toast.Alarm";
        private const string LocateTemplateKey = "Template.Notification.Toast.Locate";
        /// <summary>
        /// Every key used by SelectTemplate must exist here; a missing key or a non-template entry
        /// yields null, which MeasureHeight turns into the minimum height.
        /// </summary>
        private readonly ResourceDictionary _templates = new ResourceDictionary
        {
            Source = new Uri("/Trader.Common;component/UI/Notifications/NotificationTemplates.xaml", UriKind.Relative)
        };

        public const double ToastWidth = 340;
        private const double MinToastHeight = 64;
        private const double MaxToastHeight = 400;

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            // Anything that matches none of the listed view model types, including the base view
            // model, gets the generic template.
            string templateKey = item switch
            {
                OrderNotificationToastViewModel => OrderTemplateKey,
                AlarmNotificationToastViewModel => AlarmTemplateKey,
                MarketNotificationToastViewModel => MarketTemplateKey,
                LocateNotificationToastViewModel => LocateTemplateKey,
                _ => GenericTemplateKey
            };

            return _templates[templateKey] as DataTemplate;
        }

        public Style CreateHostStyle(object viewModel)
        {
            var style = new Style(typeof(ContentControl));
            style.Setters.Add(new Setter(FrameworkElement.WidthProperty, ToastWidth));
            style.Setters.Add(new Setter(FrameworkElement.HeightProperty, MeasureHeight(viewModel)));
            return style;
        }

        private double MeasureHeight(object viewModel)
        {
            // The container is null because this measurement happens outside any visual tree.
            var template = SelectTemplate(viewModel, null);

            if (template == null)
                return MinToastHeight;

            var presenter = new ContentControl
            {
                Width = ToastWidth,
                ContentTemplate = template,
                Content = viewModel
            };

            // The width is fixed and the height unbounded, so DesiredSize.Height is the height the
            // content needs at toast width.
            presenter.Measure(new Size(ToastWidth, double.PositiveInfinity));

            var height = presenter.DesiredSize.Height;

            // A measured 57.2 becomes 58 + 6 = 64, 120.3 becomes 127, and 500 is capped at 400;
            // NaN, infinite or non-positive heights fall back to 64.
            return double.IsNaN(height) || double.IsInfinity(height) || height <= 0
                ? MinToastHeight
                : Math.Min(MaxToastHeight, Math.Max(MinToastHeight, Math.Ceiling(height) + 6));
        }
    }
}
