/*
 * Wraps one piece of content, typically a button, that works a popup taken from the template part
 * named PART_Popup. A ButtonBase set as Content gets OpenPopupCommand, whose binding in the
 * constructor flips IsPopupOpen on each execution. The popup's Opened and Closed events keep a
 * ToggleButton content's IsChecked in step, and a preview mouse handler marks handled the
 * mouse-downs that start on the popup's root while it is open. PopupPlacementCallback places the
 * popup beside the target element in the chosen directions, kept within the working area of the
 * monitor holding the target.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using WinRectangle = System.Drawing.Rectangle;

namespace caltaVan.Controls
{
	/// <summary>
	/// OnApplyTemplate looks this part up by name; without it _popup stays null, turning off
	/// IsChecked syncing and the mouse handler.
	/// </summary>
	[TemplatePart(Name = "PART_Popup", Type = typeof(Popup))]
	public class ControlWithPopup : UserControl
	{
        public const string PartPopup = "PART_Popup";

        public static readonly RoutedUICommand OpenPopupCommand =
            new RoutedUICommand("Open Popup", "OpenPopupCommand", typeof (ControlWithPopup));

		private Popup _popup;

		static ControlWithPopup()
		{
			var ty = typeof (ControlWithPopup);
			DefaultStyleKeyProperty.OverrideMetadata(ty, new FrameworkPropertyMetadata(ty));
		}

		public static readonly DependencyProperty IsPopupOpenProperty = DependencyProperty.Register(
		  nameof(IsPopupOpen),
		  typeof(bool),
		  typeof(ControlWithPopup),
		  new PropertyMetadata( false));

		public static readonly DependencyProperty PopupContentProperty = DependencyProperty.Register(
		  nameof(PopupContent),
		  typeof(UIElement),
		  typeof(ControlWithPopup),
		  new PropertyMetadata( null));

        public static readonly DependencyProperty CustomPopupPlacementCallbackProperty = DependencyProperty.Register(
          nameof(CustomPopupPlacementCallback),
          typeof (CustomPopupPlacementCallback),
          typeof (ControlWithPopup),
          new PropertyMetadata(null));

        public static readonly DependencyProperty HorizontalDirectionProperty = DependencyProperty.Register(
          nameof(HorizontalDirection),
          typeof (PopupHorizontalDirection),
          typeof (ControlWithPopup),
          new PropertyMetadata(PopupHorizontalDirection.LeftToRight));

        public static readonly DependencyProperty VerticalDirectionProperty = DependencyProperty.Register(
          nameof(VerticalDirection),
          typeof (PopupVerticalDirection),
          typeof (ControlWithPopup),
          new PropertyMetadata(PopupVerticalDirection.Down));

        public static readonly DependencyProperty CustomPopupTargetProperty = DependencyProperty.Register(
          nameof(CustomPopupTarget),
          typeof (UIElement),
          typeof (ControlWithPopup),
          new PropertyMetadata(null));

        public ControlWithPopup()
		{
			// The command raised by the content button bubbles up to this binding, which runs
			// OpenPopup.
			CommandBindings.Add(new CommandBinding(OpenPopupCommand, OpenPopup));
            PreviewMouseDown += OnPreviewMouseDown;
            // Set as a local value, so a consumer can replace the default placement with its own
            // callback.
            CustomPopupPlacementCallback = PopupPlacementCallback;
		}

		public bool IsPopupOpen
		{
			get => (bool) GetValue(IsPopupOpenProperty);
			set => SetValue(IsPopupOpenProperty, value);
		}

		public UIElement PopupContent
		{
			get => (UIElement) GetValue(PopupContentProperty);
			set => SetValue(PopupContentProperty, value);
		}

        public CustomPopupPlacementCallback CustomPopupPlacementCallback
        {
          get => (CustomPopupPlacementCallback) GetValue(CustomPopupPlacementCallbackProperty);
          set => SetValue(CustomPopupPlacementCallbackProperty, value);
        }

        public PopupHorizontalDirection HorizontalDirection
        {
          get => (PopupHorizontalDirection) GetValue(HorizontalDirectionProperty);
          set => SetValue(HorizontalDirectionProperty, value);
        }

        public PopupVerticalDirection VerticalDirection
        {
          get => (PopupVerticalDirection) GetValue(VerticalDirectionProperty);
          set => SetValue(VerticalDirectionProperty, value);
        }

        public UIElement CustomPopupTarget
        {
          get => (UIElement) GetValue(CustomPopupTargetProperty);
          set => SetValue(CustomPopupTargetProperty, value);
        }

		public override void OnApplyTemplate()
		{
			base.OnApplyTemplate();

			// Unhook the previous popup when the template is applied again, so it stops driving
			// IsChecked and handlers are not attached twice.
			if (_popup != null)
			{
				_popup.Opened -= PopupOnOpened;
				_popup.Closed -= PopupOnClosed;
			}

			_popup = GetTemplateChild(PartPopup) as Popup;

			if (_popup != null)
			{
				_popup.Opened += PopupOnOpened;
				_popup.Closed += PopupOnClosed;
			}
		}

		protected override void OnContentChanged(object oldContent, object newContent)
		{
			base.OnContentChanged(oldContent, newContent);

			// Any Command already set on the button is overwritten; other content is left alone.
			if (newContent is ButtonBase)
			{
				((ButtonBase) newContent).Command = OpenPopupCommand;
			}
		}

		private void PopupOnOpened(object sender, System.EventArgs e)
		{
			if (Content is ToggleButton)
			{
				((ToggleButton) Content).IsChecked = true;
			}
		}

		private void PopupOnClosed(object sender, System.EventArgs e)
		{
			if (Content is ToggleButton)
			{
				((ToggleButton) Content).IsChecked = false;
			}
		}

		private void OpenPopup(object sender, ExecutedRoutedEventArgs e)
		{
			// Toggles, so repeated executions alternate between true and false.
			IsPopupOpen = !IsPopupOpen;
		}

        /// <summary>
        /// Handles click related to popup to close popup
        /// when clicked outside popup but on ToggleButton. 
        /// </summary>
        /// <param name="sender">Object where the event handler is attached.</param>
        /// <param name="e">Event Data</param>
        private void OnPreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            // Covers both a missing popup part and a closed popup.
            if (_popup?.IsOpen != true)
                return;

            // PopupRoot is the inner visual that contains the popup's child
            const string popupRootTypeName = "System.Windows.Controls.Primitives.PopupRoot";

            // PopupRoot is not a public type, so it is matched by full name; marking the event
            // handled keeps later handlers that skip handled events from seeing this mouse-down.
            if (e.OriginalSource.GetType().FullName == popupRootTypeName)
                e.Handled = true;
        }

        private UIElement GetPopupTarget()
        {
          // Precedence: CustomPopupTarget, then Content when it is a UIElement, then this control.
          return CustomPopupTarget ?? Content as UIElement ?? this;
        }

        private CustomPopupPlacement[] PopupPlacementCallback(Size popupSize, Size targetSize, Point offset)
        {
          UIElement target = GetPopupTarget();
          // PointToScreen needs the target connected to a presentation source, otherwise it
          // throws.
          Point targetScreenPoint = target.PointToScreen(new Point(0, 0));
          Size targetElementSize = target.RenderSize;
          // The monitor is chosen from the target's top-left truncated to whole pixels;
          // WorkingArea leaves out areas such as the taskbar.
          WinRectangle screenRect = System.Windows.Forms.Screen.FromPoint(
            new System.Drawing.Point((int) targetScreenPoint.X, (int) targetScreenPoint.Y)).WorkingArea;

          double popupX;
          if (HorizontalDirection == PopupHorizontalDirection.LeftToRight)
          {
            popupX = targetScreenPoint.X;
            // Example: target X 1800, popup width 300, working-area right 1920: 2100 passes 1920,
            // so popupX becomes 1620 and the popup's right edge meets the screen edge.
            if (popupX + popupSize.Width > screenRect.Right)
            {
              popupX = screenRect.Right - popupSize.Width;
            }
          }
          else
          {
            // Right edges of popup and target line up; only the left screen edge is checked.
            popupX = targetScreenPoint.X + targetElementSize.Width - popupSize.Width;
            if (popupX < screenRect.Left)
            {
              popupX = screenRect.Left;
            }
          }

          double popupY;
          if (VerticalDirection == PopupVerticalDirection.Down)
          {
            popupY = targetScreenPoint.Y + targetElementSize.Height;
            // Past the bottom, the popup flips above the target, with no check against the top.
            if (popupY + popupSize.Height > screenRect.Bottom)
            {
              popupY = targetScreenPoint.Y - popupSize.Height;
            }
          }
          else
          {
            popupY = targetScreenPoint.Y - popupSize.Height;
            // Above the top, the popup flips below the target, with no check against the bottom.
            if (popupY < screenRect.Top)
            {
              popupY = targetScreenPoint.Y + targetElementSize.Height;
            }
          }

          // The offset is measured from Content's top-left, or this control's when Content is not
          // a UIElement, even when CustomPopupTarget chose another element for alignment.
          Point popupOffset = (Content as UIElement ?? this)
            .PointToScreen(new Point(0, 0));
          double offsetX = popupX - popupOffset.X;
          double offsetY = popupY - popupOffset.Y;

          return
          [
            new CustomPopupPlacement(new Point(offsetX, offsetY),
              PopupPrimaryAxis.None)
          ];
        }
    }

    /// <summary>
    /// Indicates the screen direction for the popup 
    /// </summary>
    public enum PopupHorizontalDirection
    {
      /// <summary>
      /// Left to Right
      /// </summary>
      LeftToRight,
      /// <summary>
      /// Right to Left
      /// </summary>
      RightToLeft
    }

    /// <summary>
    /// Indicates the screen direction for the popup 
    /// </summary>
    public enum PopupVerticalDirection
    {
      /// <summary>
      /// Top to Bottom
      /// </summary>
      Down,
      /// <summary>
      /// Bottom to Top
      /// </summary>
      Up
    }

}
