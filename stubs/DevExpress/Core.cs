// Stands in for the DevExpress WPF library (DevExpress.Xpf.Core): theme settings, the splash screen
// window and its manager, and the collection type the grids keep their columns in. Written from the
// project's calls only.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading;
using System.Windows;
using System.Windows.Threading;

namespace DevExpress.Xpf.Core
{
    /// <summary>Process-wide switches read before any theme resources are resolved.</summary>
    public static class CompatibilitySettings
    {
        public static bool UseLightweightThemes { get; set; }
    }

    /// <summary>A named theme that can be applied to the application.</summary>
    public class LightweightTheme
    {
        public static readonly LightweightTheme Win11Dark = new LightweightTheme("Win11Dark");

        public LightweightTheme(string name) { Name = name; }

        public string Name { get; }

        public override string ToString() => Name;
    }

    /// <summary>Holds the theme name applied to the whole application.</summary>
    public static class ApplicationThemeHelper
    {
        private static string _applicationThemeName;

        public static string ApplicationThemeName
        {
            get => _applicationThemeName;
            set => _applicationThemeName = value;
        }
    }

    /// <summary>Per-element theme name, inherited down the element tree.</summary>
    public static class ThemeManager
    {
        public static readonly DependencyProperty ThemeNameProperty = DependencyProperty.RegisterAttached(
            "ThemeName", typeof(string), typeof(ThemeManager),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.Inherits));

        public static void SetThemeName(DependencyObject element, string value) => element.SetValue(ThemeNameProperty, value);

        public static string GetThemeName(DependencyObject element) => (string)element.GetValue(ThemeNameProperty);
    }

    /// <summary>A borderless, topmost window shown while the application starts.</summary>
    public class SplashScreenWindow : Window
    {
        public SplashScreenWindow()
        {
            WindowStyle = WindowStyle.None;
            ResizeMode = ResizeMode.NoResize;
            WindowStartupLocation = WindowStartupLocation.CenterScreen;
            ShowInTaskbar = false;
            Topmost = true;
            SizeToContent = SizeToContent.Manual;
        }
    }

    /// <summary>
    /// Creates a splash screen window on a thread of its own and closes it again. CloseAll closes
    /// every splash screen any manager has shown.
    /// </summary>
    public sealed class SplashScreenManager
    {
        private static readonly List<SplashScreenManager> Open = new List<SplashScreenManager>();
        private readonly Func<Window> _createWindow;
        private Window _window;
        private Dispatcher _dispatcher;

        private SplashScreenManager(Func<Window> createWindow)
        {
            _createWindow = createWindow ?? throw new ArgumentNullException(nameof(createWindow));
        }

        public static SplashScreenManager Create(Func<Window> createWindow) => new SplashScreenManager(createWindow);

        public bool IsActive => _window != null;

        public void ShowOnStartup()
        {
            if (_dispatcher != null) return;
            Exception failure = null;
            using var ready = new ManualResetEventSlim();
            var thread = new Thread(() =>
            {
                var dispatcher = Dispatcher.CurrentDispatcher;
                try
                {
                    _window = _createWindow();
                    _window.Closed += (_, _) => dispatcher.BeginInvokeShutdown(DispatcherPriority.Background);
                    _window.Show();
                    _dispatcher = dispatcher;
                }
                catch (Exception e)
                {
                    failure = e;
                    _window = null;
                }
                finally
                {
                    ready.Set();
                }
                if (failure == null) Dispatcher.Run();
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.IsBackground = true;
            thread.Start();
            ready.Wait();
            if (failure != null) throw new InvalidOperationException("The splash screen could not be shown.", failure);
            lock (Open) Open.Add(this);
        }

        public void Close()
        {
            var window = _window;
            var dispatcher = _dispatcher;
            _window = null;
            _dispatcher = null;
            lock (Open) Open.Remove(this);
            if (window != null && dispatcher != null && !dispatcher.HasShutdownStarted)
                dispatcher.BeginInvoke(new Action(window.Close));
        }

        public static void CloseAll()
        {
            SplashScreenManager[] open;
            lock (Open) open = Open.ToArray();
            foreach (var manager in open) manager.Close();
        }
    }

    /// <summary>Observable collection whose change notifications can be held back and sent once.</summary>
    public class ObservableCollectionCore<T> : ObservableCollection<T>
    {
        private int _updateDepth;
        private bool _changedWhileLocked;

        public bool IsLocked => _updateDepth > 0;

        public void BeginUpdate() => _updateDepth++;

        public void EndUpdate()
        {
            if (_updateDepth == 0 || --_updateDepth > 0) return;
            if (_changedWhileLocked)
            {
                _changedWhileLocked = false;
                OnCollectionChanged(new System.Collections.Specialized.NotifyCollectionChangedEventArgs(
                    System.Collections.Specialized.NotifyCollectionChangedAction.Reset));
            }
        }

        protected override void OnCollectionChanged(System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            if (IsLocked)
            {
                _changedWhileLocked = true;
                return;
            }
            base.OnCollectionChanged(e);
        }
    }
}

namespace DevExpress.Xpf.Core.Native
{
    /// <summary>Placeholder so the project's import of this namespace resolves.</summary>
    internal static class NamespaceMarker { }
}
