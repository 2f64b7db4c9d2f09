/*
 * Delays expansion of auto-hidden dock panels until the pointer has rested on a panel's tab header
 * for a set time. Attaching switches the dock manager to expand on mouse down and watches mouse
 * moves. A move over the header of an inactive panel arms one shared timer for that panel, and
 * leaving the manager or moving elsewhere disarms it. When the timer fires with the pointer still
 * on that header, the panel is activated, and disposing restores the earlier expand mode.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using DevExpress.Xpf.Docking;
using DevExpress.Xpf.Docking.Base;
using DevExpress.Xpf.Docking.VisualElements;
using caltaVan.Core.Behaviors;
using RalvoLio.DataClient;

namespace caltaVan.Core.DevExpress.Behaviors {
	public sealed class AutoHideExpandDelayBehavior : AbstractDisposableBehavior<DockLayoutManager> {
		/// <summary>
		/// Saved in OnAttach so OnDispose can put the manager's expand mode back as it was.
		/// </summary>
		private AutoHideExpandMode _previousExpandMode;
		private IShellPreferencesProvider _preferences;
		private DispatcherTimer _timer;
		/// <summary>
		/// Panel the running timer will activate; reset to null whenever the timer is disarmed.
		/// </summary>
		private LayoutPanel _pendingPanel;

		public static readonly DependencyProperty DelayProperty = DependencyProperty.Register(nameof(Delay), typeof(TimeSpan?), typeof(AutoHideExpandDelayBehavior), new PropertyMetadata(null));
		public TimeSpan? Delay {
			get { return (TimeSpan?)GetValue(DelayProperty); }
			set { SetValue(DelayProperty, value); }
		}

		protected override void OnAttach() {
			DockLayoutManager dockManager = AssociatedObject;
			_preferences = RalvoLio.DataClient.ServicesProvider.Services.Service<IShellPreferencesProvider>();
			_previousExpandMode = dockManager.AutoHideExpandMode;
			// With mouse-down mode, hovering alone does not expand a panel, so the timed
			// activation below does that.
			dockManager.AutoHideExpandMode = AutoHideExpandMode.MouseDown;
			dockManager.PreviewMouseMove += OnPreviewMouseMove;
			dockManager.MouseLeave += OnMouseLeave;
			EnsureTimer();
		}

		protected override void OnDispose() {
			CancelPending();
			if (_timer != null) {
				_timer.Tick -= OnTimerTick;
				_timer.Stop();
				_timer = null;
			}
			_preferences = null;

			DockLayoutManager dockManager = AssociatedObject;
			if (dockManager == null)
				return;
			dockManager.PreviewMouseMove -= OnPreviewMouseMove;
			dockManager.MouseLeave -= OnMouseLeave;
			dockManager.AutoHideExpandMode = _previousExpandMode;
		}

		private TimeSpan ResolveDelay() {
			// The Delay property wins, then the shell preference, then 400 ms. A zero or negative
			// result becomes 1 ms, so Delay = 0 activates almost at once.
			TimeSpan delay = Delay ?? _preferences?.AutoHideExpandDelay ?? TimeSpan.FromMilliseconds(400);
			return delay > TimeSpan.Zero ? delay : TimeSpan.FromMilliseconds(1);
		}

		private void EnsureTimer() {
			if (_timer != null)
				return;

			_timer = new DispatcherTimer {
				Interval = ResolveDelay()
			};
			_timer.Tick += OnTimerTick;
		}

		private void OnPreviewMouseMove(object sender, MouseEventArgs e) {
			LayoutPanel panel = FindAutoHideTabPanel(e.OriginalSource as DependencyObject);
			if (panel == null || panel.IsActive) {
				CancelPending();
				return;
			}

			// Further moves inside the same header must not restart the countdown, or steady
			// movement would keep pushing activation back.
			if (ReferenceEquals(_pendingPanel, panel) && _timer?.IsEnabled == true)
				return;

			Schedule(panel);
		}

		private void OnMouseLeave(object sender, MouseEventArgs e) {
			CancelPending();
		}

		private void Schedule(LayoutPanel panel) {
			EnsureTimer();
			_pendingPanel = panel;
			_timer.Stop();
			// Resolved again on every arm, so a changed Delay or preference applies to the next
			// hover.
			_timer.Interval = ResolveDelay();
			_timer.Start();
		}

		private void CancelPending() {
			_pendingPanel = null;
			_timer?.Stop();
		}

		private void OnTimerTick(object sender, EventArgs e) {
			LayoutPanel panel = _pendingPanel;
			// Disarming before acting makes each arm fire at most once.
			CancelPending();

			DockLayoutManager dockManager = AssociatedObject;
			if (panel == null || dockManager == null || !panel.IsAutoHidden || panel.IsActive)
				return;

			// Checks the pointer again so a header the mouse has since left is not expanded.
			LayoutPanel currentPanel = FindAutoHideTabPanel(Mouse.DirectlyOver as DependencyObject);
			if (!ReferenceEquals(currentPanel, panel))
				return;

			dockManager.DockController.Activate(panel);
		}

		private static LayoutPanel FindAutoHideTabPanel(DependencyObject start) {
			for (DependencyObject current = start; current != null; current = GetParent(current)) {
				if (current is AutoHidePaneHeaderItem headerItem && headerItem.LayoutItem is LayoutPanel panel && panel.IsAutoHidden)
					return panel;
				// Reaching an expanded pane or the manager ends the walk, so only pointers over
				// the header strip count.
				if (current is AutoHidePane || current is DockLayoutManager)
					return null;
			}
			return null;
		}

		private static DependencyObject GetParent(DependencyObject current) {
			// Falls back to the logical parent when there is no visual parent.
			return VisualTreeHelper.GetParent(current) ?? LogicalTreeHelper.GetParent(current);
		}
	}
}
