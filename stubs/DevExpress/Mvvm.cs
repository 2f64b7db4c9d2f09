// Stands in for the DevExpress WPF library (MVVM part: DevExpress.Mvvm.UI, DevExpress.Mvvm.Native): the
// notification service that shows custom toast windows, and the collection helpers the project
// calls. Written from the project's calls only.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using Rect = System.Windows.Rect;
using Application = System.Windows.Application;
using SystemParameters = System.Windows.SystemParameters;

namespace DevExpress.Mvvm
{
    public enum NotificationResult
    {
        Activated,
        UserCanceled,
        TimedOut,
        ApplicationHidden,
        Dropped,
    }

    /// <summary>A notification that can be shown once and hidden.</summary>
    public interface INotification
    {
        Task<NotificationResult> ShowAsync();
        void Hide();
    }
}

namespace DevExpress.Mvvm.UI
{
    using DevExpress.Mvvm;

    public enum NotificationPosition
    {
        TopRight,
        BottomRight,
    }

    public enum NotificationScreen
    {
        Primary,
        ApplicationWindow,
    }

    /// <summary>
    /// Creates toast notifications: each is a small topmost window showing the view model through
    /// the template selector and style, stacked in the chosen corner of the chosen screen, closed
    /// when clicked or when its duration ends.
    /// </summary>
    public class NotificationService
    {
        private static readonly List<Window> Shown = new List<Window>();

        public DataTemplateSelector CustomNotificationTemplateSelector { get; set; }
        public DataTemplate CustomNotificationTemplate { get; set; }
        public Style CustomNotificationStyle { get; set; }
        public TimeSpan CustomNotificationDuration { get; set; } = TimeSpan.FromSeconds(6);
        public NotificationPosition CustomNotificationPosition { get; set; } = NotificationPosition.TopRight;
        public NotificationScreen CustomNotificationScreen { get; set; } = NotificationScreen.Primary;
        /// <summary>
        /// This stub never reads this setting and always shows its own WPF window, unlike the
        /// DevExpress service, which uses native Windows toast notifications when this is set and
        /// the system supports them.
        /// </summary>
        public bool UseWin8NotificationsIfAvailable { get; set; }

        public INotification CreateCustomNotification(object viewModel) => new CustomNotification(this, viewModel);

        private sealed class CustomNotification : INotification
        {
            private readonly NotificationService _service;
            private readonly object _viewModel;
            private readonly Style _style;
            private Window _window;
            private TaskCompletionSource<NotificationResult> _result;

            public CustomNotification(NotificationService service, object viewModel)
            {
                _service = service;
                _viewModel = viewModel;
                _style = service.CustomNotificationStyle;
            }

            public Task<NotificationResult> ShowAsync()
            {
                if (_result != null) return _result.Task;
                _result = new TaskCompletionSource<NotificationResult>();
                var content = new ContentControl
                {
                    Content = _viewModel,
                    ContentTemplate = _service.CustomNotificationTemplate,
                    ContentTemplateSelector = _service.CustomNotificationTemplateSelector,
                };
                if (_style != null && _style.TargetType.IsInstanceOfType(content)) content.Style = _style;
                _window = new Window
                {
                    WindowStyle = WindowStyle.None,
                    ResizeMode = ResizeMode.NoResize,
                    SizeToContent = SizeToContent.WidthAndHeight,
                    ShowInTaskbar = false,
                    ShowActivated = false,
                    Topmost = true,
                    Content = content,
                    DataContext = _viewModel,
                };
                _window.MouseLeftButtonUp += (_, _) => Finish(NotificationResult.Activated);
                _window.Loaded += (_, _) => Place();
                Shown.Add(_window);
                _window.Show();
                var timer = new DispatcherTimer { Interval = _service.CustomNotificationDuration };
                timer.Tick += (_, _) => { timer.Stop(); Finish(NotificationResult.TimedOut); };
                timer.Start();
                return _result.Task;
            }

            public void Hide() => Finish(NotificationResult.ApplicationHidden);

            private void Place()
            {
                Rect area = SystemParameters.WorkArea;
                var owner = Application.Current?.MainWindow;
                if (_service.CustomNotificationScreen == NotificationScreen.ApplicationWindow && owner != null && owner.IsVisible)
                    area = new Rect(owner.Left, owner.Top, owner.ActualWidth, owner.ActualHeight);
                double offset = Shown.TakeWhile(w => w != _window).Sum(w => w.ActualHeight + 4);
                _window.Left = area.Right - _window.ActualWidth - 8;
                _window.Top = _service.CustomNotificationPosition == NotificationPosition.TopRight
                    ? area.Top + 8 + offset
                    : area.Bottom - _window.ActualHeight - 8 - offset;
            }

            private void Finish(NotificationResult result)
            {
                if (_window == null) return;
                Shown.Remove(_window);
                _window.Close();
                _window = null;
                _result.TrySetResult(result);
            }
        }
    }
}

namespace DevExpress.Mvvm.Native
{
    public static class EnumerableExtensions
    {
        public static ObservableCollection<T> ToObservableCollection<T>(this IEnumerable<T> source)
            => source == null ? new ObservableCollection<T>() : new ObservableCollection<T>(source);
    }
}
