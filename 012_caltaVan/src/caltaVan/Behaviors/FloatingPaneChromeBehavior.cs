/*
 * Recolors floating docking windows and each caption Border named "Window" inside a
 * FormBorderControl, once the ApplyGroupBorder attached property has been set true anywhere. That
 * first true value registers class-wide Loaded handlers, a single time per process. Those handlers
 * hook each window's activation events and each form's BorderStyle changes and layout passes, and
 * they all lead into ApplyChrome, which repaints the window frame and then walks the form's visual
 * tree to arm caption Borders. An armed Border listens for changes to its brush, thickness and
 * background and repaints after any reset. Per-element progress lives in private attached
 * properties, and brushes are resolved once and cached in static fields.
 */
using System;
using System.ComponentModel;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using DevExpress.Xpf.Docking;
using DevExpress.Xpf.Docking.Platform;
using DevExpress.Xpf.Docking.VisualElements;

namespace caltaVan.Behaviors
{
    // Restyles a floating pane window into the same ProTrader panel chrome the docked
    // FormBorderControl uses.
    //
    //  * On FloatingPaneWindow.Loaded: force its BorderBrush/BorderThickness to the panel border.
    //  * On FormBorderControl.Loaded: repaint the window header Border (x:Name="Window", the
    //    caption) to the caption fill colors (active #313131 / inactive #222222), hook its
    //    BorderBrush so the theme can't revert it, and track BorderStyle changes.
    public static class FloatingPaneChromeBehavior
    {
        /// <summary>
        /// Per-element progress stored through StateProperty. A FormBorderControl only ever holds
        /// None or Hooked; a caption Border holds Armed once its listeners are attached, and
        /// Applying while ApplyBorder is writing, so the change notifications those writes raise
        /// return early.
        /// </summary>
        private enum ChromeState
        {
            None,
            Hooked,
            Armed,
            Applying,
        }

        /// <summary>
        /// Kept as an attached property so each FormBorderControl or caption Border carries its own
        /// state instead of being tracked in a static collection.
        /// </summary>
        private static readonly DependencyProperty StateProperty =
            DependencyProperty.RegisterAttached("State", typeof(ChromeState), typeof(FloatingPaneChromeBehavior),
                new PropertyMetadata(ChromeState.None));
        /// <summary>
        /// True while OnFormLayoutUpdated is subscribed to the form's LayoutUpdated, so
        /// StartLayoutWatch never subscribes twice.
        /// </summary>
        private static readonly DependencyProperty WatchingLayoutProperty =
            DependencyProperty.RegisterAttached("WatchingLayout", typeof(bool), typeof(FloatingPaneChromeBehavior),
                new PropertyMetadata(false));
        /// <summary>
        /// True while the window's Activated, Deactivated and Closed handlers are attached;
        /// OnFloatingWindowClosed sets it back to false.
        /// </summary>
        private static readonly DependencyProperty ActiveHookedProperty =
            DependencyProperty.RegisterAttached("ActiveHooked", typeof(bool), typeof(FloatingPaneChromeBehavior),
                new PropertyMetadata(false));

        /// <summary>
        /// 0 until the class handlers are registered, then 1; Interlocked.Exchange lets only the
        /// first caller that sees 0 register them.
        /// </summary>
        private static int _registered;
        /// <summary>
        /// Each cache is filled by ResolveBrush on first use, and that first brush is returned on
        /// every later call.
        /// </summary>
        private static Brush _panelBorderBrush;
        private static Brush _captionIdleBrush;
        private static Brush _captionActiveBrush;

        /// <summary>
        /// Instance-level change listeners are attached through these descriptors with
        /// AddValueChanged, since the properties raise no CLR events of their own.
        /// </summary>
        private static readonly DependencyPropertyDescriptor BorderStyleDescriptor =
            DependencyPropertyDescriptor.FromProperty(FormBorderControl.BorderStyleProperty, typeof(FormBorderControl));
        private static readonly DependencyPropertyDescriptor BrushDescriptor =
            DependencyPropertyDescriptor.FromProperty(Border.BorderBrushProperty, typeof(Border));
        private static readonly DependencyPropertyDescriptor ThicknessDescriptor =
            DependencyPropertyDescriptor.FromProperty(Border.BorderThicknessProperty, typeof(Border));
        private static readonly DependencyPropertyDescriptor BackgroundDescriptor =
            DependencyPropertyDescriptor.FromProperty(Border.BackgroundProperty, typeof(Border));
        /// <summary>
        /// The one-pixel frame enforced on both the floating window and the caption Border.
        /// </summary>
        private static readonly Thickness PanelBorderThickness = new Thickness(1);

        // Attached opt-in: setting ApplyGroupBorder="True" anywhere flips the one-time registration
        // that hooks FormBorderControl.Loaded and FloatingPaneWindow.Loaded.
        public static readonly DependencyProperty ApplyGroupBorderProperty =
            DependencyProperty.RegisterAttached("ApplyGroupBorder", typeof(bool), typeof(FloatingPaneChromeBehavior),
                new PropertyMetadata(false, OnApplyGroupBorderChanged));

        public static void SetApplyGroupBorder(DependencyObject element, bool value)
        {
            element.SetValue(ApplyGroupBorderProperty, value);
        }

        public static bool GetApplyGroupBorder(DependencyObject element)
        {
            return (bool)element.GetValue(ApplyGroupBorderProperty);
        }

        /// <summary>
        /// Only a change to true does anything, and setting the property back to false unregisters
        /// nothing, as WPF class handlers cannot be removed. Example: if two elements set it true,
        /// the first Exchange returns 0 and registers, and the second returns 1 and exits.
        /// </summary>
        private static void OnApplyGroupBorderChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (!(e.NewValue is bool enabled) || !enabled) return;
            if (Interlocked.Exchange(ref _registered, 1) == 1) return;
            // Class handlers run for every FormBorderControl and FloatingPaneWindow in the
            // application, not just those under the element that set the property.
            EventManager.RegisterClassHandler(typeof(FormBorderControl), FormBorderControl.LoadedEvent,
                new RoutedEventHandler(OnFormBorderLoaded));
            EventManager.RegisterClassHandler(typeof(FloatingPaneWindow), FrameworkElement.LoadedEvent,
                new RoutedEventHandler(OnFloatingWindowLoaded));
        }

        /// <summary>
        /// Window entry point: hooks activation changes and paints the frame at once, then queues
        /// two more passes for work that lands after Loaded.
        /// </summary>
        private static void OnFloatingWindowLoaded(object sender, RoutedEventArgs e)
        {
            var window = sender as FloatingPaneWindow;
            if (window == null) return;
            EnsureActiveHooked(window);
            ApplyWindowChrome(window);

            // The FormBorderControl template part is loaded into the window's visual tree shortly
            // after this. Repaint the panel border right away and once more deferred.
            window.Dispatcher.BeginInvoke(new Action(() =>
            {
                // The first deferred pass also hooks the form, so the layout watch and BorderStyle
                // listener get attached even when the form is reached through its window.
                ApplyWindowChrome(window);
                var form = FindFormBorder(window);
                if (form != null)
                {
                    EnsureFormHooked(form);
                    ApplyChrome(form);
                }
            }), System.Windows.Threading.DispatcherPriority.Loaded);

            // ContextIdle runs after all Loaded, Render and Background work, catching values set
            // in between; this pass only repaints and hooks nothing.
            window.Dispatcher.BeginInvoke(new Action(() =>
            {
                ApplyWindowChrome(window);
                var form = FindFormBorder(window);
                if (form != null) ApplyChrome(form);
            }), System.Windows.Threading.DispatcherPriority.ContextIdle);
        }

        /// <summary>
        /// Idempotent through ActiveHookedProperty, so repeated Loaded or ApplyChrome calls never
        /// stack duplicate handlers. Activation matters because the caption fill depends on
        /// IsActive.
        /// </summary>
        private static void EnsureActiveHooked(FloatingPaneWindow window)
        {
            if (window.GetValue(ActiveHookedProperty) is bool hooked && hooked) return;
            window.SetValue(ActiveHookedProperty, true);
            window.Activated += OnFloatingWindowActiveChanged;
            window.Deactivated += OnFloatingWindowActiveChanged;
            window.Closed += OnFloatingWindowClosed;
        }

        /// <summary>
        /// Detaches the three handlers added by EnsureActiveHooked and clears the flag, leaving the
        /// window as if it had never been hooked.
        /// </summary>
        private static void OnFloatingWindowClosed(object sender, EventArgs e)
        {
            var window = sender as FloatingPaneWindow;
            if (window == null) return;
            window.Activated -= OnFloatingWindowActiveChanged;
            window.Deactivated -= OnFloatingWindowActiveChanged;
            window.Closed -= OnFloatingWindowClosed;
            window.SetValue(ActiveHookedProperty, false);
        }

        /// <summary>
        /// Activation switches the caption between active and idle fill, which CaptionFillBrush
        /// reads from Window.IsActive.
        /// </summary>
        private static void OnFloatingWindowActiveChanged(object sender, EventArgs e)
        {
            var window = sender as FloatingPaneWindow;
            if (window == null) return;
            ApplyWindowChrome(window);
            var form = FindFormBorder(window);
            if (form != null) ApplyChrome(form);
        }

        /// <summary>
        /// Runs for every FormBorderControl, including docked ones outside floating windows; for
        /// those, ApplyChrome only recolors caption Borders. It makes three passes: now, at Loaded
        /// priority and at ContextIdle, because template parts and theme values may still arrive
        /// after Loaded.
        /// </summary>
        private static void OnFormBorderLoaded(object sender, RoutedEventArgs e)
        {
            var form = sender as FormBorderControl;
            if (form == null) return;
            EnsureFormHooked(form);
            ApplyChrome(form);
            // Wrapped in Func<bool> because ApplyChrome returns a value, which is ignored here.
            form.Dispatcher.BeginInvoke(new Func<bool>(() => ApplyChrome(form)), System.Windows.Threading.DispatcherPriority.Loaded);
            form.Dispatcher.BeginInvoke(new Func<bool>(() => ApplyChrome(form)), System.Windows.Threading.DispatcherPriority.ContextIdle);
        }

        /// <summary>
        /// A form already past None only needs its layout watch restarted, which StartLayoutWatch
        /// keeps idempotent. Otherwise the BorderStyle listener and Unloaded cleanup are subscribed
        /// exactly once.
        /// </summary>
        private static void EnsureFormHooked(FormBorderControl form)
        {
            if (GetState(form) != ChromeState.None)
            {
                StartLayoutWatch(form);
                return;
            }
            SetState(form, ChromeState.Hooked);
            BorderStyleDescriptor.AddValueChanged(form, OnBorderStyleChanged);
            form.Unloaded += OnFormBorderUnloaded;
            StartLayoutWatch(form);
        }

        // Keeps re-applying the chrome on layout passes until ApplyChrome finds the caption
        // Border in this form's visual tree.
        private static void StartLayoutWatch(FormBorderControl form)
        {
            if (form.GetValue(WatchingLayoutProperty) is bool watching && watching) return;
            form.SetValue(WatchingLayoutProperty, true);
            form.LayoutUpdated += OnFormLayoutUpdated;
        }

        /// <summary>
        /// Returns at once unless the flag is true, so calling it when not watching does nothing.
        /// </summary>
        private static void StopLayoutWatch(FormBorderControl form)
        {
            if (!(form.GetValue(WatchingLayoutProperty) is bool watching) || !watching) return;
            form.LayoutUpdated -= OnFormLayoutUpdated;
            form.SetValue(WatchingLayoutProperty, false);
        }

        /// <summary>
        /// LayoutUpdated is raised for any layout pass on the dispatcher, so this handler can run
        /// often until a caption Border is found.
        /// </summary>
        private static void OnFormLayoutUpdated(object sender, EventArgs e)
        {
            var form = sender as FormBorderControl;
            if (form == null) return;
            // A single pass can miss a caption whose visual tree is still half-built; stop
            // watching once the caption Border has been found and armed.
            if (ApplyChrome(form)) StopLayoutWatch(form);
        }

        /// <summary>
        /// Undoes what EnsureFormHooked attached: the layout watch, the BorderStyle listener and
        /// this Unloaded handler.
        /// </summary>
        private static void OnFormBorderUnloaded(object sender, RoutedEventArgs e)
        {
            var form = sender as FormBorderControl;
            if (form == null) return;
            StopLayoutWatch(form);
            BorderStyleDescriptor.RemoveValueChanged(form, OnBorderStyleChanged);
            form.Unloaded -= OnFormBorderUnloaded;
            // Reset so a re-applied floating window (or re-shown group) re-arms instead of short-circuiting on Hooked.
            SetState(form, ChromeState.None);
        }

        /// <summary>
        /// After a BorderStyle change the caption Border may be different, so the layout watch is
        /// restarted until a caption is found again, alongside the same three passes used on
        /// Loaded.
        /// </summary>
        private static void OnBorderStyleChanged(object sender, EventArgs e)
        {
            var form = sender as FormBorderControl;
            if (form == null) return;
            StartLayoutWatch(form);
            ApplyChrome(form);
            form.Dispatcher.BeginInvoke(new Func<bool>(() => ApplyChrome(form)), System.Windows.Threading.DispatcherPriority.Loaded);
            form.Dispatcher.BeginInvoke(new Func<bool>(() => ApplyChrome(form)), System.Windows.Threading.DispatcherPriority.ContextIdle);
        }

        // Window path: repaints the floating window border. In all cases the header Border
        // (x:Name="Window") is repainted to the two-tone caption fill.
        private static bool ApplyChrome(FormBorderControl form)
        {
            // Window.GetWindow gives null for a form not yet in a window, and the cast gives null
            // for any other window type; in both cases only caption Borders are recolored.
            var window = Window.GetWindow(form) as FloatingPaneWindow;
            if (window != null)
            {
                EnsureActiveHooked(window);
                ApplyWindowChrome(window);
            }

            // The result tells OnFormLayoutUpdated whether any caption Border was found and armed.
            return ApplyNamedWindowBorders(form);
        }

        /// <summary>
        /// Each property is written only when it differs, so an already correct window raises no
        /// change notifications.
        /// </summary>
        private static void ApplyWindowChrome(FloatingPaneWindow window)
        {
            var panel = PanelBorderBrush();
            if (!SameBrush(window.BorderBrush, panel)) window.BorderBrush = panel;
            // A zero thickness is left alone and any other value becomes 1; for example, a window
            // with thickness 4 is set to 1, while one with thickness 0 keeps it.
            if (window.BorderThickness != new Thickness(0) && window.BorderThickness != PanelBorderThickness)
                window.BorderThickness = PanelBorderThickness;
        }

        /// <summary>
        /// Depth-first over the whole visual subtree, without stopping at the first match: every
        /// Border named "Window" is armed, nested ones included, and the result is true if any was
        /// found.
        /// </summary>
        private static bool ApplyNamedWindowBorders(DependencyObject root)
        {
            bool found = false;
            int count = VisualTreeHelper.GetChildrenCount(root);
            for (int i = 0; i < count; i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(root, i);
                var border = child as Border;
                if (border != null && border.Name == "Window")
                {
                    Arm(border);
                    found = true;
                }
                if (ApplyNamedWindowBorders(child)) found = true;
            }
            return found;
        }

        // First time we see the caption Border: recolor once, then hook its BorderBrush /
        // BorderThickness / Background so the theme can't revert it later. Later calls just re-apply.
        private static void Arm(Border border)
        {
            // Armed or Applying means the listeners already exist, and arming again would add
            // duplicate value-changed handlers.
            ChromeState state = GetState(border);
            if (state == ChromeState.Armed || state == ChromeState.Applying)
            {
                ApplyBorder(border);
                return;
            }
            // State becomes Armed before the first repaint, which matches the state ApplyBorder
            // restores when it finishes.
            SetState(border, ChromeState.Armed);
            BrushDescriptor.AddValueChanged(border, OnChromeBorderChanged);
            ThicknessDescriptor.AddValueChanged(border, OnChromeBorderChanged);
            BackgroundDescriptor.AddValueChanged(border, OnChromeBorderChanged);
            border.Unloaded += OnChromeBorderUnloaded;
            ApplyBorder(border);
        }

        /// <summary>
        /// Removes the three listeners and resets the state to None, so the next Arm after a reload
        /// attaches them again.
        /// </summary>
        private static void OnChromeBorderUnloaded(object sender, RoutedEventArgs e)
        {
            var border = sender as Border;
            if (border == null) return;
            BrushDescriptor.RemoveValueChanged(border, OnChromeBorderChanged);
            ThicknessDescriptor.RemoveValueChanged(border, OnChromeBorderChanged);
            BackgroundDescriptor.RemoveValueChanged(border, OnChromeBorderChanged);
            border.Unloaded -= OnChromeBorderUnloaded;
            SetState(border, ChromeState.None);
        }

        /// <summary>
        /// Runs whenever anything sets one of the three watched properties. The equality checks and
        /// the Applying guard in ApplyBorder keep it from reacting endlessly to its own writes.
        /// </summary>
        private static void OnChromeBorderChanged(object sender, EventArgs e)
        {
            var border = sender as Border;
            if (border != null) ApplyBorder(border);
        }

        // Border + caption fill. The caption fill follows the owning window's IsActive. The panel
        // border is re-asserted too since the theme may have just reset it to default.
        private static void ApplyBorder(Border border)
        {
            var panel = PanelBorderBrush();
            var fill = CaptionFillBrush(border);
            // Example: a Border at thickness 1 with the panel brush color and the idle fill,
            // inside an inactive window, passes both checks, so nothing is written and no listener
            // fires.
            bool borderOk = border.BorderThickness == PanelBorderThickness && SameBrush(border.BorderBrush, panel);
            bool bgOk = SameBrush(border.Background, fill);
            if (borderOk && bgOk) return;
            // Each write below raises OnChromeBorderChanged, which calls back into ApplyBorder;
            // the Applying state makes that nested call return instead of repeating the writes.
            if (GetState(border) == ChromeState.Applying) return;
            SetState(border, ChromeState.Applying);
            try
            {
                if (border.BorderThickness != PanelBorderThickness) border.BorderThickness = PanelBorderThickness;
                if (!SameBrush(border.BorderBrush, panel)) border.BorderBrush = panel;
                if (!SameBrush(border.Background, fill)) border.Background = fill;
            }
            finally
            {
                // The finally block restores Armed even if a setter throws; otherwise the Border
                // would stay Applying and never be repainted again.
                SetState(border, ChromeState.Armed);
            }
        }

        private static Brush CaptionFillBrush(Border border)
        {
            // A Border that is not yet in a window counts as inactive and gets the idle fill.
            Window window = Window.GetWindow(border);
            return window != null && window.IsActive ? CaptionActiveBrush() : CaptionIdleBrush();
        }

        /// <summary>
        /// Depth-first, returning the first FormBorderControl found in child order; the search does
        /// not look inside it for further FormBorderControls.
        /// </summary>
        private static FormBorderControl FindFormBorder(DependencyObject root)
        {
            int count = VisualTreeHelper.GetChildrenCount(root);
            for (int i = 0; i < count; i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(root, i);
                var form = child as FormBorderControl;
                if (form != null) return form;
                FormBorderControl found = FindFormBorder(child);
                if (found != null) return found;
            }
            return null;
        }

        // ProTrader panel scheme, matching the docked panels: panel frame #444 / active caption
        // #313131 / inactive caption #222222. Colors resolved lazily from the app's brush
        // dictionary, hardcoded fallback.
        private static Brush PanelBorderBrush()
        {
            return ResolveBrush(ref _panelBorderBrush, "Brushes.Surface.300", 0x44, 0x44, 0x44);
        }

        private static Brush CaptionIdleBrush()
        {
            return ResolveBrush(ref _captionIdleBrush, "Brushes.Surface.500", 0x22, 0x22, 0x22);
        }

        private static Brush CaptionActiveBrush()
        {
            return ResolveBrush(ref _captionActiveBrush, "Brushes.Surface.400", 0x31, 0x31, 0x31);
        }

        /// <summary>
        /// When there is no Application, or the key is missing or is not a Brush, the fallback
        /// color is built and cached. Either way, the first result is kept for all later calls with
        /// the same cache.
        /// </summary>
        private static Brush ResolveBrush(ref Brush cache, string key, byte r, byte g, byte b)
        {
            if (cache != null) return cache;
            var resource = System.Windows.Application.Current?.TryFindResource(key) as Brush;
            if (resource != null)
            {
                cache = resource;
                return resource;
            }
            var fallback = new SolidColorBrush(Color.FromRgb(r, g, b));
            // Frozen, so the shared static brush is immutable and usable from any thread.
            fallback.Freeze();
            cache = fallback;
            return fallback;
        }

        /// <summary>
        /// Same instance always matches. Two SolidColorBrushes match when their colors are equal,
        /// ignoring opacity and transform. Any other brush type matches only the same instance, so
        /// it is always replaced.
        /// </summary>
        private static bool SameBrush(Brush brush, Brush expected)
        {
            if (ReferenceEquals(brush, expected)) return true;
            if (brush is SolidColorBrush actual && expected is SolidColorBrush wanted) return actual.Color == wanted.Color;
            return false;
        }

        private static ChromeState GetState(DependencyObject element)
        {
            return (ChromeState)element.GetValue(StateProperty);
        }

        private static void SetState(DependencyObject element, ChromeState state)
        {
            element.SetValue(StateProperty, state);
        }
    }
}
