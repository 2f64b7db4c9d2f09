/*
 * Takes the user through a window's help one step at a time in a small floating form. Initialize
 * collects the steps: an optional first-time panel, then the first HelpBubblePanel on each visible
 * help tab. It also hooks the window's events, but only on the first call. ShowHelpStep moves the
 * step's panel into the bubble, has the window mark the explained area through the callback, shows
 * the overlay over the window and places the bubble beside the first marked rectangle. Back, Next
 * and Close drive the steps, and moving or resizing the window shows the current step again so
 * overlay and bubble follow it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using HelpBubbleEngineHelpers;

namespace caltaVan.HelpBubbleEngine
{
    /// <summary>
    /// Walks a window's help steps: each step shows one HelpBubblePanel in a bubble next to the
    /// area it explains, with Back, Next and Close. The window marks that area through the marquee
    /// callback, which is handed the step panel's name and adds rectangles to AdvancedSelectionForm.
    /// The steps are the HelpBubblePanels of the window's help tabs (IHelpBubbles), in tab order;
    /// hidden tabs are skipped.
    /// </summary>
    public class HelpBubbleEngine : IDisposable
    {
        private const int ButtonRowHeight = 32;

        private readonly Form _owner;
        private readonly Action<string, string> _helpPanelMarqueesCallback;
        private readonly Action<bool> _setVisibleToolbarButtons;
        private readonly HelpBubbleEngineOptions _options;
        /// <summary>
        /// Steps in display order, indexed by CurrentStep; each Initialize clears and refills it.
        /// </summary>
        private readonly List<HelpBubblePanel> _steps = new List<HelpBubblePanel>();

        private Form _bubble;
        private Panel _panelHost;
        private Button _back;
        private Button _next;
        /// <summary>
        /// Keeps the window's event handlers from being added again when Initialize runs more than
        /// once.
        /// </summary>
        private bool _initialized;

        public HelpBubbleEngine(Form owner, Action<string, string> helpPanelMarqueesCallback, Action<bool> setVisibleToolbarButtons, HelpBubbleEngineOptions options = null)
        {
            _owner = owner ?? throw new ArgumentNullException(nameof(owner));
            _helpPanelMarqueesCallback = helpPanelMarqueesCallback;
            _setVisibleToolbarButtons = setVisibleToolbarButtons;
            _options = options ?? new HelpBubbleEngineOptions();
        }

        public AdvancedSelectionForm AdvancedSelectionForm { get; private set; }

        /// <summary>
        /// -1 whenever no step is on screen; CloseHelp sets it back.
        /// </summary>
        public int CurrentStep { get; private set; } = -1;

        public int StepCount => _steps.Count;

        public bool IsShowingHelp => _bubble != null && _bubble.Visible;

        /// <summary>
        /// Collects the steps and builds the overlay; called again, it starts over.
        /// </summary>
        public void Initialize()
        {
            // Hides any shown step before the list is rebuilt, so CurrentStep never indexes the
            // old list.
            CloseHelp();
            _steps.Clear();

            if (_options.AddFirstTimeHelpBubblePanel)
                _steps.Add(new InitialHelpBubblePanel().HelpBubblePanelFirstTime);

            var tabs = (_owner as IHelpBubbles)?.TabControlHelpPages;
            if (tabs != null)
            {
                foreach (var tab in tabs.Tabs)
                {
                    if (!tab.Visible || tab.TabPage == null)
                        continue;
                    var panel = tab.TabPage.Controls.OfType<HelpBubblePanel>().FirstOrDefault();
                    if (panel != null)
                        _steps.Add(panel);
                }
            }

            // The overlay is built once and kept when Initialize runs again.
            if (AdvancedSelectionForm == null)
                AdvancedSelectionForm = new AdvancedSelectionForm(_options);

            if (!_initialized)
            {
                _initialized = true;
                _owner.Deactivate += Owner_Deactivate;
                _owner.Move += Owner_BoundsChanged;
                _owner.Resize += Owner_BoundsChanged;
                // Closing the window disposes the bubble and overlay through this handler.
                _owner.FormClosed += (s, e) => Dispose();
            }
        }

        public HelpBubblePanel GetHelpBubblePanel(string helpPanelName)
        {
            return _steps.FirstOrDefault(p => p.Name == helpPanelName);
        }

        /// <summary>
        /// Shows the step with the given index; an index out of range shows nothing.
        /// </summary>
        public void ShowHelpStep(int step)
        {
            if (!_initialized)
                Initialize();
            // With three steps, ShowHelpStep(3) returns here and leaves CurrentStep and the bubble
            // as they were.
            if (step < 0 || step >= _steps.Count)
                return;

            CurrentStep = step;
            var panel = _steps[step];
            EnsureBubble();

            // Panels carry a border only to be seen in the designer.
            panel.BorderStyle = BorderStyle.None;
            // Adding the panel here takes it off its tab page, since a WinForms control has only
            // one parent.
            _panelHost.Controls.Clear();
            panel.Location = Point.Empty;
            _panelHost.Controls.Add(panel);
            _panelHost.ClientSize = panel.Size;
            // A 200 x 150 panel gives a 240 x 182 client area: width at least 240, height plus the
            // button row.
            _bubble.ClientSize = new Size(Math.Max(panel.Width, 240), panel.Height + ButtonRowHeight);
            _back.Enabled = step > 0;
            // On the last step Next reads Finish, and NextStep then closes the help.
            _next.Text = step == _steps.Count - 1 ? "Finish" : "Next >";

            // Told true on every shown step; CloseHelp tells it false.
            _setVisibleToolbarButtons?.Invoke(true);

            // The window marks the area this step explains.
            AdvancedSelectionForm.ClearRectangles();
            // The window's callback adds rectangles to AdvancedSelectionForm for the panel named
            // here; the second argument is always empty from this call.
            _helpPanelMarqueesCallback?.Invoke(panel.Name, string.Empty);
            AdvancedSelectionForm.ShowOver(_owner.Bounds, _owner);

            // Placed after the marquees are drawn, because BubbleLocation reads the first
            // rectangle.
            _bubble.Location = BubbleLocation(_bubble.Size);
            if (!_bubble.Visible)
                _bubble.Show(_owner);
            _bubble.BringToFront();
        }

        public void NextStep()
        {
            // Past the last step, Next closes the help instead of showing a step.
            if (CurrentStep + 1 < _steps.Count)
                ShowHelpStep(CurrentStep + 1);
            else
                CloseHelp();
        }

        public void PreviousStep()
        {
            if (CurrentStep > 0)
                ShowHelpStep(CurrentStep - 1);
        }

        public void CloseHelp()
        {
            // Read before hiding, so the toolbar callback gets false only when help was visible.
            var wasShowing = IsShowingHelp;
            _bubble?.Hide();
            AdvancedSelectionForm?.ClearRectangles();
            AdvancedSelectionForm?.HideOverlay();
            CurrentStep = -1;
            if (wasShowing)
                _setVisibleToolbarButtons?.Invoke(false);
        }

        /// <summary>
        /// Beside the first marked area when there is one, else in the middle of the window; kept
        /// on the window's screen.
        /// </summary>
        private Point BubbleLocation(Size size)
        {
            var area = Screen.FromControl(_owner).WorkingArea;
            Point location;
            // For a target at (100, 50) sized 300 x 200 the bubble goes to (408, 50); if that runs
            // past the screen's right edge, it goes below the target at (100, 258).
            if (AdvancedSelectionForm.Rectangles.Count > 0)
            {
                var target = AdvancedSelectionForm.Rectangles[0];
                location = new Point(target.Right + 8, target.Top);
                if (location.X + size.Width > area.Right)
                    location = new Point(target.Left, target.Bottom + 8);
            }
            else
            {
                var owner = _owner.Bounds;
                location = new Point(owner.Left + (owner.Width - size.Width) / 2, owner.Top + (owner.Height - size.Height) / 2);
            }

            // Clamps into the working area: with a right edge of 1920, a width of 300 and X of
            // 1800, X becomes 1620.
            location.X = Math.Max(area.Left, Math.Min(location.X, area.Right - size.Width));
            location.Y = Math.Max(area.Top, Math.Min(location.Y, area.Bottom - size.Height));
            return location;
        }

        private void EnsureBubble()
        {
            if (_bubble != null)
                return;

            // Built once and reused; CloseHelp only hides it.
            _bubble = new Form
            {
                FormBorderStyle = FormBorderStyle.FixedToolWindow,
                ControlBox = false,
                ShowInTaskbar = false,
                StartPosition = FormStartPosition.Manual,
                Text = _owner.Text + " - Help",
                BackColor = SystemColors.Info
            };
            _panelHost = new Panel { Dock = DockStyle.Fill };
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = ButtonRowHeight, FlowDirection = FlowDirection.RightToLeft };
            var close = new Button { Text = "Close", AutoSize = true };
            _next = new Button { Text = "Next >", AutoSize = true };
            _back = new Button { Text = "< Back", AutoSize = true };
            close.Click += (s, e) => CloseHelp();
            _next.Click += (s, e) => NextStep();
            _back.Click += (s, e) => PreviousStep();
            buttons.Controls.AddRange(new Control[] { close, _next, _back });
            _bubble.Controls.Add(_panelHost);
            _bubble.Controls.Add(buttons);
            // Leaving the application from the bubble is caught too, not only from the window.
            _bubble.Deactivate += Owner_Deactivate;
        }

        private void Owner_BoundsChanged(object sender, EventArgs e)
        {
            // Showing the step again recomputes the overlay and the bubble's place for the new
            // bounds.
            if (IsShowingHelp)
                ShowHelpStep(CurrentStep);
        }

        /// <summary>
        /// Moving between the window and its bubble keeps the help; leaving the application closes
        /// it when the options say so.
        /// </summary>
        private void Owner_Deactivate(object sender, EventArgs e)
        {
            if (!_options.CloseHelpWhenApplicationLosesFocus || !IsShowingHelp)
                return;
            // Deferred so that ActiveForm shows where activation went; it stays non-null when
            // focus passes between the window and its bubble, so the help stays open.
            _owner.BeginInvoke(new Action(() =>
            {
                if (Form.ActiveForm == null)
                    CloseHelp();
            }));
        }

        public void Dispose()
        {
            if (_owner != null)
            {
                _owner.Deactivate -= Owner_Deactivate;
                _owner.Move -= Owner_BoundsChanged;
                _owner.Resize -= Owner_BoundsChanged;
            }
            // Cleared so that IsShowingHelp reads false and EnsureBubble would build a new bubble.
            _bubble?.Dispose();
            _bubble = null;
            AdvancedSelectionForm?.Dispose();
            AdvancedSelectionForm = null;
        }
    }
}
