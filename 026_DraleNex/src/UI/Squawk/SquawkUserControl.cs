/*
 * Plays a squawk audio stream through a hidden media player that a signaling playback client
 * drives, and shows its status in a small panel. Each start creates a fresh client and each stop
 * detaches and disposes it. Client state changes go into a subject, which is throttled, moved to
 * the UI thread and drawn as status text, icon and button image. An Interlocked flag keeps play
 * and stop steps from overlapping; a stop that arrives during a step is recorded and replayed
 * after it. The market-data connection status gates the play button and forces a stop when the
 * link goes down.
 */
using BaseUtils;

using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading;
using System.Windows.Forms;

using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinEditors;

using Appearance = Infragistics.Win.Appearance;
using HAlign = Infragistics.Win.HAlign;
using VAlign = Infragistics.Win.VAlign;
using DefaultableBoolean = Infragistics.Win.DefaultableBoolean;

using DraleNex.Properties;

using RalvoLio.DataClient;
using RalvoLio.DataClient.Subscriptions;
using RalvoLio.VastStreaming.Squawk;
using RalvoLio.VastStreaming.Squawk.Benzinga;

using VAST.Audio;
using VAST.Capture;
using VAST.Common;
using VAST.Controls;
using VAST.Image.Mixing;
using VAST.Media;
using VAST.Player;
using VAST.WASAPI;

namespace DraleNex.UI.Squawk
{
    public class SquawkUserControl : UserControl
    {
        /// <summary>
        /// Its ConnectionState decides whether the play button may be enabled, both here on status
        /// events and in SetStatusDisplay.
        /// </summary>
        private readonly SubscriptionManager _subscriptionManager = ServicesProvider.Services.Service<SubscriptionManager>();

        // State observable
        private readonly object _signalingClientSync = new();

        /// <summary>
        /// Seeded with Disconnected, so the StartWith in the constructor shows that state at once;
        /// later values come from client StateChanged events and from StopCore.
        /// </summary>
        private readonly BehaviorSubject<VastSignalingPlaybackClient.State> _stateSubject = new(VastSignalingPlaybackClient.State.Disconnected);
        private IObservable<VastSignalingPlaybackClient.State> _stateObservable => _stateSubject;

        // Internal
        private bool IsPlaying
        {
            get
            {
                // Reads the client under the same lock that PlayPause and StopCore use to swap it.
                // Only Connected or Starting count as playing, so no client, Stopping, Stopped,
                // Error or Disconnected all let the next click start a new client.
                lock (_signalingClientSync)
                {
                    var sc = _signalingClient?.CurrentState;
                    return (sc == VastSignalingPlaybackClient.State.Connected || sc == VastSignalingPlaybackClient.State.Starting);
                }
            }
        }

        /// <summary>
        /// 0 or 1; set only through TryEnterTransition, so at most one play or stop step runs at a
        /// time.
        /// </summary>
        private int _transitionInProgress;
        /// <summary>
        /// Set to 1 when Stop finds a step already running; ProcessPendingStopRequest consumes it.
        /// </summary>
        private int _pendingStopRequest;
        private IDisposable _subscription;
        private MediaPlayerControl _player;
        private VastSignalingPlaybackClient _signalingClient;
        public event EventHandler<VastSignalingPlaybackClient.State> StateChanged;

        private IContainer components;
        private ToolTip ttSquawk;
        private ImageList ilConnection;
        private TableLayoutPanel StatusPanel;
        private UltraLabel ulStreamName;
        private UltraLabel ulState;
        private Infragistics.Win.FormattedLinkLabel.UltraFormattedLinkLabel uflStreamDescription;
        private Panel BottomPanel;
        private caltaVan.ControlsOverride.RalvoLioUltraComboEditor cbxOutput;
        private UltraLabel ulOutput;
        private UltraTrackBar tbVolume;
        private Label lblStreamDescription;
        internal UltraButton btnPlayPause;

        public SquawkUserControl()
        {
            InitializeComponent();

            // The designer never reaches device enumeration, player creation or the event
            // subscriptions below.
            if (DesignMode)
                return;

            var parameters = new PlaybackParameters
            {
                AllowDigitalPTZ = false,
                AllowHardwareAcceleration = true,
                AllowIncompleteMediaType = null,
                AudioOutputDeviceId = null,
                CleanupOnStop = true,
                RenderingStrategy = RenderingStrategy.Default,
                StopAfterFirstFrame = false,
                StopAfterLastFrame = true,
                VideoRendererType = VideoRendererType.EVRCustomPresenter,
                VideoRenderingFramerate = null,
            };

            // Render direction lists output devices; .Result blocks the constructor until the
            // enumeration finishes.
            var devices = WasapiDeviceEnumerator.Enumerate(new AudioDeviceEnumeratorParameters { Direction = MediaFlowDirection.Render }).Result;
            // Copies each descriptor with its Name case-adjusted. The combo binds DisplayMember
            // Name and ValueMember DeviceId, so cbxOutput.Value is the device id string.
            var cleanedDevices = devices.Select(d => new AudioCaptureDeviceDescriptor
            {
                DeviceId = d.DeviceId,
                Name = d.Name.SmartCase(),
                CaptureModes = d.CaptureModes,
                ChannelIndices = d.ChannelIndices,
                ChannelIndicesString = d.ChannelIndicesString,
                DefaultCaptureMode = d.DefaultCaptureMode,
                Direction = d.Direction,
                Framework = d.Framework,
                TotalChannelCount = d.TotalChannelCount,
            }).ToList();

            cbxOutput.DataSource = cleanedDevices;
            if (cleanedDevices.Count > 0)
                cbxOutput.SelectedIndex = 0;
            // A 1x1 player at the origin carries only the audio. A volume of 1.0 matches the
            // trackbar's starting value of 100.
            _player = new MediaPlayerControl
            {
                AudioStreamIndex = MediaPlayer.TRACK_AUTO,
                AutoPlay = false,
                Balance = 0.5f,
                EchoCanceller = null,
                IsFullScreen = false,
                IsLooping = false,
                IsMuted = false,
                Name = "player",
                Location = new Point(0, 0),
                Size = new Size(1, 1),
                PlaybackParameters = parameters,
                PlaybackRate = 1,
                Position = TimeSpan.FromTicks(0),
                ShowPlaybackControls = false,
                SourceMedia = null,
                Stretch = StretchType.Uniform,
                TabIndex = 0,
                VideoStreamIndex = MediaPlayer.TRACK_AUTO,
                Volume = 1.0f
            };

            Controls.Add(_player);

            // Removed again in DisposeSquawkComponents.
            _subscriptionManager.OnConnectionStatus += OnConnectionStateChange;

            // Throttle emits a state only after one quiet second, so a Starting then Connected
            // burst within a second shows only Connected. StartWith shows the current value
            // immediately, and ObserveOn posts to the synchronization context that is current when
            // the constructor runs.
            _subscription = _stateObservable
                .Throttle(TimeSpan.FromSeconds(1))
                .StartWith(_stateSubject.Value)
                .ObserveOn(SynchronizationContext.Current!)
                .Subscribe(SetStatusDisplay);

            // Cleanup runs on the Disposed event rather than in the Dispose override below.
            Disposed += (_, _) => DisposeSquawkComponents();
        }

        private void OnConnectionStateChange(object sender, string e)
        {
            // The status event can arrive on another thread, so the call is re-posted to the
            // control's thread before it touches controls.
            if (InvokeRequired)
            {
                BeginInvoke(() => OnConnectionStateChange(sender, e));
                return;
            }

            btnPlayPause.Enabled = _subscriptionManager.ConnectionState.Status == ConnectionStateEnum.Connected;

            // Dont allow playback if unable to connect to the server
            if (_subscriptionManager.ConnectionState.Status != ConnectionStateEnum.Connected)
                Stop();
        }

        private void VolumeChanged(object sender, EventArgs e)
        {
            // Maps the trackbar's 0 to 100 range onto 0.0 to 1.0; for example, 35 gives 0.35f.
            _player.Volume = tbVolume.Value / 100.0f;
        }

        private void SelectedOutputChanged(object sender, EventArgs e)
        {
            VastSignalingPlaybackClient client;
            // Copies the reference under the lock and calls the setter outside it. With no client,
            // the choice still applies at the next start, because PlayPause reads cbxOutput.Value.
            lock (_signalingClientSync)
            {
                client = _signalingClient;
            }
            if (client is not null)
            {
                client.AudioRenderingDevice = (string)cbxOutput.Value;
            }
        }

        internal void PlayPause(object sender, EventArgs e)
        {
            // Being internal, this can be called directly, so the disabled state is checked here
            // as well as by the button.
            if (!btnPlayPause.Enabled)
                return;
            // Ignore click if already changing state
            if (!TryEnterTransition())
                return;

            if (!IsPlaying)
            {
                try
                {
                    // Clears any leftover client, for example one in Error, which IsPlaying treats
                    // as not playing.
                    StopCore();
                    _player.AudioStreamIndex = MediaPlayer.TRACK_AUTO;
                    _player.VideoStreamIndex = MediaPlayer.TRACK_AUTO;
                    var sc = new VastSignalingPlaybackClient(_player, string.Empty, string.Empty)
                    {
                        AudioRenderingDevice = (string)cbxOutput.Value
                    };
                    // Handlers are attached before Start so that early events are not missed;
                    // StopCore detaches them.
                    sc.Error += SignalingClient_Error;
                    sc.StreamSet += _signalingClient_StreamSet;
                    sc.StateChanged += _signalingClient_StateChanged;
                    // Published under the lock before Start, so IsPlaying and StopCore see the new
                    // client.
                    lock (_signalingClientSync)
                    {
                        _signalingClient = sc;
                    }
                    sc.Start();
                    // Set right away; SetStatusDisplay overwrites it once throttled states arrive.
                    btnPlayPause.Appearance.Image = Resources.pause_32px;
                }
                finally
                {
                    // The flag must be released first, because the replayed Stop must enter a
                    // transition itself; in the other order it would just defer again.
                    ExitTransition();
                    ProcessPendingStopRequest();
                }
            }
            else
            {
                try
                {
                    StopCore();
                    btnPlayPause.Appearance.Image = Resources.play_32px;
                }
                finally
                {
                    ExitTransition();
                    ProcessPendingStopRequest();
                }
            }
        }

        private void _signalingClient_StreamSet(object sender, Stream e)
        {
            // Set Stream Details
            var (name, description) = e != null ? (e.StreamDescription, e.StreamMetadata) : (string.Empty, string.Empty);
            // A null stream clears the tooltip. Only the second value, the stream's
            // StreamMetadata, reaches the tooltip on ulStreamName.
            SetStreamName(name, description);
        }

        private void _signalingClient_StateChanged(object sender, VastSignalingPlaybackClient.State e)
        {
            // Can fire on any thread; the subject pipeline does the UI hop.
            _stateSubject.OnNext(e);
        }

        private void SignalingClient_Error(object sender, VAST.Media.ErrorEventArgs e)
        {
            // Always posted, so Stop and the log call run on the control's thread whatever thread
            // raised the error.
            BeginInvoke(new MethodInvoker(() =>
            {
                Stop();
                Logging.LogError("Squawk", "SquawkUserControl", $"Signaling client error: {e.ErrorDescription}");
            }));
            return;
        }

        internal void Stop()
        {
            // Checked before BeginInvoke, which needs a live handle.
            if (IsDisposed || Disposing)
                return;

            // Marshal to UI thread if needed
            if (InvokeRequired)
            {
                // BeginInvoke throws if the handle is gone or never created; the failure is logged
                // and the stop is dropped.
                try { BeginInvoke(Stop); }
                catch (Exception ex) { Logging.LogException(ex, "Failed to marshal Squawk stop to UI thread"); }
                return;
            }

            // Defer the stop if already changing state
            if (!TryEnterTransition())
            {
                // The running step's finally calls ProcessPendingStopRequest, which replays this
                // stop.
                Interlocked.Exchange(ref _pendingStopRequest, 1);
                return;
            }

            try
            {
                // Unlike PlayPause, a failure here is caught and logged rather than passed on.
                StopCore();
            }
            catch (Exception ex)
            {
                Logging.LogException(ex, "Triggered while attempting to stop Squawk signaling client");
            }
            finally
            {
                ExitTransition();
                ProcessPendingStopRequest();
            }
        }

        private void StopCore()
        {
            VastSignalingPlaybackClient toStop;
            // Taking the client and nulling the field under one lock means a second StopCore sees
            // null and returns, so each client is stopped and disposed once.
            lock (_signalingClientSync)
            {
                toStop = _signalingClient;
                _signalingClient = null;
            }
            if (toStop == null)
                return;

            // Handlers stay attached during Stop, so states raised while stopping still reach the
            // subject; after that the client is detached and disposed.
            toStop.Stop();
            toStop.Error -= SignalingClient_Error;
            toStop.StreamSet -= _signalingClient_StreamSet;
            toStop.StateChanged -= _signalingClient_StateChanged;
            toStop.Dispose();

            // Disconnected is published whatever state the client last reported.
            _stateSubject.OnNext(VastSignalingPlaybackClient.State.Disconnected);
        }

        private bool TryEnterTransition()
        {
            // True only for the caller that changes the flag from 0 to 1.
            return Interlocked.CompareExchange(ref _transitionInProgress, 1, 0) == 0;
        }

        private void ExitTransition()
        {
            Interlocked.Exchange(ref _transitionInProgress, 0);
        }

        private void ProcessPendingStopRequest()
        {
            // The exchange reads and clears the flag in one step, so one pending request causes at
            // most one Stop.
            if (Interlocked.Exchange(ref _pendingStopRequest, 0) == 1 && !IsDisposed && !Disposing)
                Stop();
        }

        private void SetStreamName(string streamName, string streamDescription)
        {
            if (IsDisposed)
                return;

            if (InvokeRequired)
            {
                BeginInvoke(() => SetStreamName(streamName, streamDescription));
                return;
            }

            ttSquawk.SetToolTip(ulStreamName, streamDescription);
        }

        private void SetStatusDisplay(VastSignalingPlaybackClient.State state)
        {
            if (IsDisposed)
                return;

            if (InvokeRequired)
            {
                BeginInvoke(() => SetStatusDisplay(state));
                return;
            }

            // Subscribers see states only after the one-second throttle, on the UI thread.
            StateChanged?.Invoke(this, state);
            // Only settled states enable the button, so it cannot be clicked while Starting or
            // Stopping; and only while the market data connection is up, as OnConnectionStateChange says.
            btnPlayPause.Enabled = _subscriptionManager.ConnectionState.Status == ConnectionStateEnum.Connected && (state == VastSignalingPlaybackClient.State.Connected || state == VastSignalingPlaybackClient.State.Stopped || state == VastSignalingPlaybackClient.State.Error || state == VastSignalingPlaybackClient.State.Disconnected);
            ulState.Text = state switch
            {
                VastSignalingPlaybackClient.State.Error => "Error",
                VastSignalingPlaybackClient.State.Disconnected => "Disconnected",
                VastSignalingPlaybackClient.State.Connected => "Connected. Waiting for Audio.",
                VastSignalingPlaybackClient.State.Starting => "Starting",
                VastSignalingPlaybackClient.State.Stopped => "Stopped",
                VastSignalingPlaybackClient.State.Stopping => "Stopping",
                _ => state.ToString()
            };
            (int iconIndex, Bitmap buttonImg) = state switch
            {
                VastSignalingPlaybackClient.State.Disconnected => (1, Resources.play_32px),
                VastSignalingPlaybackClient.State.Starting => (0, Resources.pause_32px),
                VastSignalingPlaybackClient.State.Connected => (0, Resources.pause_32px),
                VastSignalingPlaybackClient.State.Stopping => (1, Resources.play_32px),
                VastSignalingPlaybackClient.State.Stopped => (1, Resources.play_32px),
                VastSignalingPlaybackClient.State.Error => (2, Resources.play_32px),
                _ => (1, Resources.play_32px)
            };
            // Indexes into ilConnection, whose keys 0, 1 and 2 are named Green, Red and Yellow;
            // Error maps to 2.
            ulState.Appearance.Image = iconIndex;
            btnPlayPause.Appearance.Image = buttonImg;
        }

        private void DisposeSquawkComponents()
        {
            try
            {
                // The subscription is disposed first, so the Disconnected that StopCore publishes
                // draws nothing.
                _subscription.Dispose();
                _subscriptionManager.OnConnectionStatus -= OnConnectionStateChange;
                StopCore();

                // The player is disposed only while the control has a handle; otherwise it is left
                // as is.
                if (_player != null && IsHandleCreated)
                {
                    if (_player.InvokeRequired)
                    {
                        BeginInvoke(() =>
                        {
                            _player.Dispose();
                            _player = null;
                        });
                    }
                    else
                    {
                        _player.Dispose();
                        _player = null;
                    }
                }
            }
            catch (Exception ex)
            {
                Logging.LogException(ex, "Triggered while attempting to dispose of Squawk UI");
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components is not null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout. The trackbar spans 0 to 100 and starts at 100, and the play button
        /// starts disabled until a connection status enables it.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(SquawkUserControl));
            Appearance appearance1 = new Appearance();
            Appearance appearance2 = new Appearance();
            Appearance appearance20 = new Appearance();
            Appearance appearance21 = new Appearance();
            Appearance appearance19 = new Appearance();
            Appearance appearance22 = new Appearance();
            ttSquawk = new ToolTip(components);
            cbxOutput = new caltaVan.ControlsOverride.RalvoLioUltraComboEditor();
            ilConnection = new ImageList(components);
            StatusPanel = new TableLayoutPanel();
            ulStreamName = new UltraLabel();
            ulState = new UltraLabel();
            lblStreamDescription = new Label();
            BottomPanel = new Panel();
            ulOutput = new UltraLabel();
            tbVolume = new UltraTrackBar();
            btnPlayPause = new UltraButton();
            ((System.ComponentModel.ISupportInitialize)cbxOutput).BeginInit();
            StatusPanel.SuspendLayout();
            BottomPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)tbVolume).BeginInit();
            SuspendLayout();
            // 
            // cbxOutput
            // 
            cbxOutput.DisplayMember = "Name";
            cbxOutput.DropDownStyle = Infragistics.Win.DropDownStyle.DropDownList;
            cbxOutput.Location = new Point(72, 44);
            cbxOutput.Name = "cbxOutput";
            cbxOutput.Size = new Size(293, 25);
            cbxOutput.TabIndex = 7;
            ttSquawk.SetToolTip(cbxOutput, "Select the audio output device for Squawk playback");
            cbxOutput.ValueMember = "DeviceId";
            cbxOutput.ValueChanged += SelectedOutputChanged;
            // 
            // ilConnection
            // 
            ilConnection.ColorDepth = ColorDepth.Depth32Bit;
            // The status lights ship in no part: blank placeholders.
            ilConnection.Images.AddRange(new Image[] { new Bitmap(12, 12), new Bitmap(12, 12), new Bitmap(12, 12) });
            ilConnection.TransparentColor = Color.Transparent;
            ilConnection.Images.SetKeyName(0, "Green.png");
            ilConnection.Images.SetKeyName(1, "Red.png");
            ilConnection.Images.SetKeyName(2, "Yellow.png");
            // 
            // StatusPanel
            // 
            StatusPanel.AutoSize = true;
            StatusPanel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            StatusPanel.ColumnCount = 2;
            StatusPanel.ColumnStyles.Add(new ColumnStyle());
            StatusPanel.ColumnStyles.Add(new ColumnStyle());
            StatusPanel.Controls.Add(ulStreamName, 0, 0);
            StatusPanel.Controls.Add(ulState, 1, 0);
            StatusPanel.Dock = DockStyle.Top;
            StatusPanel.Location = new Point(0, 0);
            StatusPanel.Name = "StatusPanel";
            StatusPanel.RowCount = 1;
            StatusPanel.RowStyles.Add(new RowStyle());
            StatusPanel.RowStyles.Add(new RowStyle());
            StatusPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            StatusPanel.Size = new Size(371, 24);
            StatusPanel.TabIndex = 6;
            // 
            // ulStreamName
            // 
            appearance1.FontData.BoldAsString = "True";
            ulStreamName.Appearance = appearance1;
            ulStreamName.AutoSize = true;
            ulStreamName.Font = new Font("Segoe UI", 9F, FontStyle.Bold);
            ulStreamName.Location = new Point(3, 3);
            ulStreamName.Name = "ulStreamName";
            ulStreamName.Size = new Size(90, 18);
            ulStreamName.TabIndex = 5;
            ulStreamName.Text = "Equity Squawk";
            // 
            // ulState
            // 
            ulState.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            appearance2.Image = "Red.png";
            appearance2.ImageVAlign = VAlign.Middle;
            appearance2.TextVAlignAsString = "Middle";
            ulState.Appearance = appearance2;
            ulState.AutoSize = true;
            ulState.ImageList = ilConnection;
            ulState.ImageSize = new Size(12, 12);
            ulState.Location = new Point(278, 3);
            ulState.Name = "ulState";
            ulState.Size = new Size(90, 18);
            ulState.TabIndex = 6;
            ulState.Text = "Disconnected";
            // 
            // lblStreamDescription
            // 
            lblStreamDescription.Dock = DockStyle.Top;
            lblStreamDescription.Location = new Point(0, 24);
            lblStreamDescription.Margin = new Padding(6, 3, 6, 3);
            lblStreamDescription.Name = "lblStreamDescription";
            lblStreamDescription.Padding = new Padding(3, 0, 3, 0);
            lblStreamDescription.Size = new Size(371, 59);
            lblStreamDescription.TabIndex = 9;
            lblStreamDescription.Text = "Squawk Equity channel for realtime audio updates related to headlines, price movement and rumors as stories develop.";
            // 
            // BottomPanel
            // 
            BottomPanel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            BottomPanel.Controls.Add(cbxOutput);
            BottomPanel.Controls.Add(ulOutput);
            BottomPanel.Controls.Add(tbVolume);
            BottomPanel.Controls.Add(btnPlayPause);
            BottomPanel.Dock = DockStyle.Bottom;
            BottomPanel.Location = new Point(0, 83);
            BottomPanel.Margin = new Padding(0);
            BottomPanel.Name = "BottomPanel";
            BottomPanel.Size = new Size(371, 74);
            BottomPanel.TabIndex = 7;
            // 
            // ulOutput
            // 
            appearance20.TextVAlignAsString = "Middle";
            ulOutput.Appearance = appearance20;
            ulOutput.Location = new Point(3, 45);
            ulOutput.Name = "ulOutput";
            ulOutput.Size = new Size(66, 24);
            ulOutput.TabIndex = 6;
            ulOutput.Text = "Play to:";
            // 
            // tbVolume
            // 
            tbVolume.AutoSize = false;
            tbVolume.ButtonSettings.ButtonSize = new Size(16, 16);
            tbVolume.ButtonSettings.ButtonSpacing = 2;
            appearance21.Image = Resources.sound_on_16px;
            appearance21.ImageHAlign = HAlign.Right;
            tbVolume.ButtonSettings.MaxButtonAppearance = appearance21;
            appearance22.Image = Resources.sound_off_16px;
            appearance22.ImageHAlign = HAlign.Left;
            tbVolume.ButtonSettings.MinButtonAppearance = appearance22;
            tbVolume.ButtonSettings.ShowIncrementButtons = DefaultableBoolean.True;
            tbVolume.ButtonSettings.ShowMinMaxButtons = DefaultableBoolean.True;
            tbVolume.LargeChange = 10;
            tbVolume.Location = new Point(72, 9);
            tbVolume.MaxValue = 100;
            tbVolume.Name = "tbVolume";
            tbVolume.Size = new Size(293, 24);
            tbVolume.TabIndex = 5;
            tbVolume.TickmarkSettingsMajor.Frequency = 10;
            tbVolume.TickmarkSettingsMajor.Location = TickmarkLocation.UpperLeft;
            tbVolume.TickmarkSettingsMinor.Frequency = 5;
            tbVolume.TickmarkSettingsMinor.Location = TickmarkLocation.UpperLeft;
            tbVolume.TrackClickAction = TrackClickAction.IncrementTowardMouse;
            tbVolume.Value = 100;
            tbVolume.ValueObject = 100;
            tbVolume.ViewStyle = TrackBarViewStyle.VisualStudio2005Toolbox;
            tbVolume.ValueChanged += VolumeChanged;
            // 
            // btnPlayPause
            // 
            appearance19.Image = Resources.play_32px;
            appearance19.ImageHAlign = HAlign.Center;
            appearance19.ImageVAlign = VAlign.Middle;
            btnPlayPause.Appearance = appearance19;
            btnPlayPause.Enabled = false;
            btnPlayPause.Location = new Point(3, 3);
            btnPlayPause.Name = "btnPlayPause";
            btnPlayPause.Size = new Size(66, 35);
            btnPlayPause.TabIndex = 4;
            btnPlayPause.Click += PlayPause;
            // 
            // SquawkUserControl
            // 
            AutoScaleDimensions = new SizeF(7F, 15F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(lblStreamDescription);
            Controls.Add(StatusPanel);
            Controls.Add(BottomPanel);
            ForeColor = SystemColors.ControlText;
            Name = "SquawkUserControl";
            Size = new Size(371, 157);
            ((System.ComponentModel.ISupportInitialize)cbxOutput).EndInit();
            StatusPanel.ResumeLayout(false);
            StatusPanel.PerformLayout();
            BottomPanel.ResumeLayout(false);
            BottomPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)tbVolume).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
