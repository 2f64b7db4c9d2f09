/*
 * Runs the client login dialog: it collects credentials, drives the subscription manager through
 * connect, login and disconnect, keeps a rolling connection log and can run an embedded
 * diagnostics script. Load wires the manager's events, which can arrive on background threads, so
 * every handler that touches controls first moves onto the UI thread with Invoke or BeginInvoke.
 * Connect usually runs on the thread pool and reaches controls only through RunOnUiThread and the
 * status helpers. A lost connection starts a cancellable retry chain that walks a fixed list of
 * delays, and a Connect or Disconnect click cancels that chain. Closing the form only hides it,
 * and the refresh timer keeps the Connect/Disconnect caption and the accept button in step with
 * the manager's state.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using BaseUtils;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinToolbars;
using caltaVan;
using caltaVan.DataManager;
using caltaVan.DeviceId;
using caltaVan.Forms;
using caltaVan.UI;
using RalvoLio.DataClient.Extensions;
using RalvoLio.DataClient.Subscriptions;
using RalvoLio.Models.DataClient.Enums;
using RalvoLio.Models.DataClient.Interfaces;
using RalvoLio.Models.Login;
using RalvoLio.RalreTor.ToggleSwitch;

#nullable enable

namespace DraleNex.UI.Connection
{
    // ReSharper disable once ClassWithVirtualMembersNeverInherited.Global
    public class ConnectionForm : ExtremeBaseForm
    {
        /// <summary>
        /// Pass phrase for Encrypt and Decrypt. Its MD5 hash becomes the TripleDES key for the
        /// saved password, so changing it stops passwords saved under the old value from decrypting
        /// to the same text.
        /// </summary>
        private const string PassPhrase = "PASSPHRASE_PLACEHOLDER";
        /// <summary>
        /// Manifest resource name of the diagnostics batch script. It must match the embedded
        /// resource's full name, or GetManifestResourceStream returns null.
        /// </summary>
        private const string DIAGNOSTIC_RESOURCE = "DraleNex.Resources.diagnostics.cmd";
        /// <summary>
        /// The single connection manager. Load subscribes to its events, and Connect, Disconnect
        /// and the timer query its Connecting, Connected and ConnectingOrConnected flags.
        /// </summary>
        private readonly SubscriptionManager _subscriptionManager;
        /// <summary>
        /// Temp path of the script for the current diagnostics run. process_Exited deletes it, and
        /// the Run button stays disabled until then, so only one run owns this path at a time.
        /// </summary>
        private string _runningDiagnosticsScript;
        private string _lastConnectionStatus;
        /// <summary>
        /// This and the cancellation source below are signalled only when the form becomes hidden,
        /// in OnVisibleChanged.
        /// </summary>
        private readonly AutoResetEvent _waitForTestSemaphore;
        private readonly CancellationTokenSource _testCancellationTokenSource;
        /// <summary>
        /// Heartbeat flag. NOP events, system symbol messages and Disconnect set it, and the timer
        /// tick reads and clears it.
        /// </summary>
        private bool _nopReceived;
        /// <summary>
        /// Count of consecutive timer intervals without a heartbeat. Connect and Disconnect reset
        /// it to zero.
        /// </summary>
        private long _missingNopMessages;
        /// <summary>
        /// DateTime.MinValue means the previous tick saw no connection. The first tick that sees
        /// Connected stamps it and logs "Connected!", so that message appears once per connection.
        /// </summary>
        private DateTime _lastConnected;
        private DateTime _lastNopUpdate;
        /// <summary>
        /// Ensures the certificate question is asked at most once per form instance, even if the
        /// user answered No.
        /// </summary>
        private bool _askedCertificate;
        /// <summary>
        /// Chooses the certificate login path in Connect and SetForUserNameAndPassword instead of
        /// the typed user name and password.
        /// </summary>
        private bool _useCertificate;
        /// <summary>
        /// Newest-first history of status messages shown in textConnectionStatus, capped at 10
        /// entries by UpdateConnectionStatus.
        /// </summary>
        private readonly List<string> _connectionMessages = new();
        /// <summary>
        /// Spinner step counter. Each started diagnostics status update uses it modulo 4 and then
        /// advances it.
        /// </summary>
        private int _spinner;
        /// <summary>
        /// Localised button captions loaded by LoadResourceData. The timer tick swaps them onto
        /// btnConnect depending on the connection state.
        /// </summary>
        private string _connectText;
        private string _disconnectText;

        /// <summary>
        /// Owns the refresh timer and the toolbars manager, so disposing it in Dispose also stops
        /// the timer.
        /// </summary>
        private IContainer components;
        private UltraExpandableGroupBox ultraExpandableAditionalSettingsGroup;
        private UltraExpandableGroupBoxPanel ultraExpandableGroupBoxPanel1;
        /// <summary>
        /// Enabled in InitializeComponent at the default interval. Its tick keeps the connect
        /// button, the accept button and the connected stamp current.
        /// </summary>
        private System.Windows.Forms.Timer timerRefreshLabels;
        private UltraLabel labelDiagnosisStatusResult;
        private UltraLabel labelDiagnosticsStatus;
        private UltraLabel ultraLabel2;
        private UltraTextEditor textConnectionStatus;
        private UltraTextEditor txtQuotesServer;
        private UltraLabel ultraLabel3;
        private UltraLabel ultraLabel6;
        private UltraLabel ultraLabel4;
        private UltraLabel ultraLabel7;
        internal UltraButton btnCopyDiagnostics;
        private UltraTextEditor textDiagnostics;
        internal UltraButton btnRunDiagnostics;
        /// <summary>
        /// Changing this toggle asks for an application restart unless UpdatingValues is set.
        /// </summary>
        private ToggleSwitch toggleFreeFloatingWindows;
        /// <summary>
        /// Hidden in the designer, and InitFormFields always turns it on. QuotesConfig sets
        /// UseCompression to true whatever its state.
        /// </summary>
        private ToggleSwitch toggleTurnOffCompression;
        private UltraToolbarsManager ultraToolbarsManager1;
        private Panel ExtremeBaseForm_Fill_Panel;
        private UltraToolbarsDockArea _ExtremeBaseForm_Toolbars_Dock_Area_Left;
        private UltraToolbarsDockArea _ExtremeBaseForm_Toolbars_Dock_Area_Right;
        private UltraToolbarsDockArea _ExtremeBaseForm_Toolbars_Dock_Area_Bottom;
        private UltraToolbarsDockArea _ExtremeBaseForm_Toolbars_Dock_Area_Top;
        private UltraPanel panelTop;
        private UltraLabel labelLastConnectionMessage;
        private ToggleSwitch toggleSavePassword;
        private UltraLabel ultraLabel1;
        private UltraTextEditor utextPassword;
        internal UltraTextEditor utextUserName;
        private UltraPictureBox pictureLogo;
        internal UltraButton btnCancel;
        internal UltraButton btnConnect;
        internal UltraButton ubAdditional;

        /// <summary>
        /// Win32 WM_ENABLE message number, which WndProc intercepts.
        /// </summary>
        private const int WM_ENABLE = 10;

        /// <summary>
        /// Used by WndProc to enable the form's own window again at once when Windows tries to
        /// disable it.
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        private static extern void EnableWindow(IntPtr handle, bool enable);

        /// <summary>
        /// When the form hides, the pending test is cancelled and any waiter is released. When it
        /// shows, the user may be offered a certificate login.
        /// </summary>
        private void OnVisibleChanged(object sender, EventArgs e)
        {
            if (!Visible)
            {
                _testCancellationTokenSource.Cancel();
                _waitForTestSemaphore.Set();
                return;
            }
            // The question is skipped once asked, or while btnConnect is disabled because a
            // connect attempt is already running. The flag is set before prompting, so the user is
            // not asked again whatever the answer.
            if (_askedCertificate || !btnConnect.Enabled)
            {
                return;
            }

            _askedCertificate = true;
            _useCertificate = ConfirmUseCertificate();
            if (_useCertificate)
            {
                // The fields get placeholder values and are locked. The certificate path in
                // Connect and SetForUserNameAndPassword uses Environment.UserName and an empty
                // password, so the asterisks never reach the server.
                utextUserName.Text = Environment.UserName;
                utextUserName.Enabled = false;
                utextPassword.Text = "**********";
                utextPassword.Enabled = false;
            }
        }

        /// <summary>
        /// Builds the key path under the user profile's .ssh folder from the Windows user name. For
        /// user ABC the path ends in .ssh\TZWinFormsLogin_ABC.key. It returns false without
        /// prompting when that file is absent; otherwise the Yes/No answer decides.
        /// </summary>
        private static bool ConfirmUseCertificate()
        {
            var certificateLocation = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".ssh") + "\\TZWinFormsLogin_" + Environment.UserName + ".key";

            if (!File.Exists(certificateLocation))
            {
                return false;
            }

            var result = MessageBox.Show("Do you want to login using your TKB user automatically?" + Environment.NewLine + Environment.NewLine + "If so, once in the connection dialog, just hit Connect.", "TZ Certificate Present", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            return result == DialogResult.Yes;
        }



        /// <summary>
        /// Messages from the manager can come on any thread and are dropped while the app is
        /// closing or the form is disposed. BeginInvoke re-posts the call without blocking the
        /// publisher while the message boxes below are open. Codes other than the four handled
        /// below are ignored.
        /// </summary>
        private void OnSystemMessage(object? sender, ISystemMessage current)
        {
            if (DataManager.IsClosing)
            {
                return;
            }
            if (IsDisposed)
            {
                return;
            }
            if (InvokeRequired)
            {
                BeginInvoke(new Action<object?, ISystemMessage>(OnSystemMessage), sender, current);
                return;
            }

            // ForceLogout and Logout are handled the same way: disconnect, show the dialog again
            // through SafeDisconnect, and put the cursor back in the user name box.
            if (current.MsgCode == MessageCodeEnum.ForceLogout)
            {
                SafeDisconnect();
                utextUserName.Focus();
                return;
            }

            // An agreement error with a Remark stores Remark as the agreement page and Remark2 as
            // its token, disconnects, and offers to open the page in the browser.
            if (current.MsgCode == MessageCodeEnum.AgreementError && !string.IsNullOrEmpty(current.Remark))
            {
                SafeDisconnect();
                DataManager.AgreementWebPage = current.Remark;
                DataManager.AgreementWebPageToken = current.Remark2;
                const MessageBoxButtons buttons = MessageBoxButtons.YesNo;
                const MessageBoxIcon icon = MessageBoxIcon.Warning;
                string agreementMessage = "In order to access the platform, you will first need to fill out the real-time exchange agreements. \nYou can login using your username and password. \nClick Yes to Continue.";
                if (DialogResult.Yes == MessageBox.Show(this, agreementMessage, "Urgent", buttons, icon, MessageBoxDefaultButton.Button1))
                {
                    string strUrl = DataManager.AgreementWebPage;
                    // Remark is used as a base and "Account/Logintk" is appended directly, so the
                    // base needs a trailing separator. User name and token are escaped with
                    // Uri.EscapeDataString so characters such as & or + cannot break the query
                    // string.
                    if (DataManager.AgreementWebPageToken != null && DataManager.UserName != null)
                    {
                        strUrl += "Account/Logintk";

                        strUrl += "?username=" + Uri.EscapeDataString(DataManager.UserName);
                        strUrl += "&tk=" + Uri.EscapeDataString(DataManager.AgreementWebPageToken);
                        strUrl += "&spl=D"; // Delete
                        strUrl += "&returl=-";
                    }

                    // UseShellExecute is needed to open a URL in the default browser, because .NET
                    // Core defaults it to false. A launch failure is only logged, and the dialog
                    // stays on the login fields.
                    try
                    {
                        Process.Start(new ProcessStartInfo(strUrl) { UseShellExecute = true });
                    }
                    catch (Exception ex)
                    {
                        BaseUtils.Logging.LogException(ex, "Error launching process: " + DataManager.AgreementWebPage);
                    }
                }
                utextUserName.Focus();
                return;
            }

            // Only records the page and token, so a later agreement flow has them. Nothing is
            // disconnected or shown.
            if (current.MsgCode == MessageCodeEnum.AgreementWebPage && !string.IsNullOrEmpty(current.Remark))
            {
                DataManager.AgreementWebPage = current.Remark;
                DataManager.AgreementWebPageToken = current.Remark2;
                return;
            }

            if (current.MsgCode == MessageCodeEnum.Logout)
            {
                SafeDisconnect();
                utextUserName.Focus();
                return;
            }
        }

        /// <summary>
        /// Callable from any thread. Invoke blocks the caller until the disconnect has run on the
        /// UI thread. The form is made visible first so the user sees the login dialog again after
        /// being dropped.
        /// </summary>
        public void SafeDisconnect()
        {
            if (IsDisposed)
            {
                return;
            }
            if (InvokeRequired)
            {
                Invoke((Action) SafeDisconnect);
                return;
            }

            Visible = true;
            Disconnect();
        }

        /// <summary>
        /// The toggle handler is attached before InitFormFields. That method sets UpdatingValues
        /// around its IsOn assignment, so loading the saved value does not trigger the restart
        /// prompt. The expander image and height are computed after collapsing the group so they
        /// match the collapsed state.
        /// </summary>
        private void ConnectionForm_Load(object sender, EventArgs e)
        {
            toggleFreeFloatingWindows.OnValueChanged += ToggleFreeFloatingWindowsOnValueChanged;
            InitFormFields();
            ultraExpandableAditionalSettingsGroup.Expanded = false;
            MarkAsDisconnected();
            _subscriptionManager.OnSymbolMessage += OnSymbolMessage;
            _subscriptionManager.OnNopReceived += messages_evtNOP;
            _subscriptionManager.OnSystemMessage += OnSystemMessage;
            _subscriptionManager.OnConnectionStatus += OnConnectionStatus;
            _subscriptionManager.OnLostConnection += OnLostConnectionHandler;
            ubAdditional.Appearance.Image = GetExpanderImage();
            SetHeight();
        }

        /// <summary>
        /// Static, so each TryToAutoLogin cancels the chain started by any earlier call, even from
        /// another instance of this form.
        /// </summary>
        private static CancellationTokenSource? _autoLoginCancellationToken;
        /// <summary>
        /// Delay before each automatic reconnect attempt, indexed by attempt number. There are 27
        /// entries: 1 s, 5 s, 30 s, seventeen 1-minute waits, then 10, 10, 10, 15, 20, 25 and 30
        /// minutes. That is about 2 h 17 min 36 s in total, after which WaitAndLogin stops
        /// retrying.
        /// </summary>
        private readonly List<TimeSpan> _autoLoginWaitTimes = new()
        {
            TimeSpan.FromSeconds(1),
            TimeSpan.FromSeconds(5),
            TimeSpan.FromSeconds(30),
            TimeSpan.FromMinutes(1),
            TimeSpan.FromMinutes(1),
            TimeSpan.FromMinutes(1),
            TimeSpan.FromMinutes(1),
            TimeSpan.FromMinutes(1),
            TimeSpan.FromMinutes(1),
            TimeSpan.FromMinutes(1),
            TimeSpan.FromMinutes(1),
            TimeSpan.FromMinutes(1),
            TimeSpan.FromMinutes(1),
            TimeSpan.FromMinutes(1),
            TimeSpan.FromMinutes(1),
            TimeSpan.FromMinutes(1),
            TimeSpan.FromMinutes(1),
            TimeSpan.FromMinutes(1),
            TimeSpan.FromMinutes(1),
            TimeSpan.FromMinutes(1),
            TimeSpan.FromMinutes(10),
            TimeSpan.FromMinutes(10),
            TimeSpan.FromMinutes(10),
            TimeSpan.FromMinutes(15),
            TimeSpan.FromMinutes(20),
            TimeSpan.FromMinutes(25),
            TimeSpan.FromMinutes(30)
        };

        /// <summary>
        /// Ignores the event once the form is being torn down; otherwise it starts a fresh
        /// reconnect chain.
        /// </summary>
        private void OnLostConnectionHandler(object? sender, EventArgs e)
        {
            if (IsDisposed || Disposing)
            {
                return;
            }

            TryToAutoLogin();
        }

        /// <summary>
        /// Cancels any running chain before checking disposal, so a chain never outlives this call.
        /// SafeDisconnect resets the manager and shows the dialog, then a new chain starts at
        /// attempt 0 on the thread pool. Cancelling the token while Task.Delay waits ends that
        /// chain's task with a cancellation exception.
        /// </summary>
        private void TryToAutoLogin()
        {
            _autoLoginCancellationToken?.Cancel();

            if (IsDisposed || Disposing)
            {
                return;
            }

            _autoLoginCancellationToken = new CancellationTokenSource();

            SafeDisconnect();

            var token = _autoLoginCancellationToken.Token;
            _ = Task.Run(() => WaitAndLogin(0, token), token);
        }

        /// <summary>
        /// Recursive retry loop. It waits the delay for this attempt and stops if cancelled. If the
        /// manager is already connecting or connected, it stops without scheduling another attempt.
        /// Otherwise it runs Connect and recurses with sequence + 1. For example, if Connect fails
        /// right after a loss, the next try comes 5 s later, then 30 s later, and so on.
        /// </summary>
        private async Task WaitAndLogin(int sequence, CancellationToken ct)
        {
            if (_autoLoginWaitTimes.Count <= sequence)
            {
                return;
            }
            await Task.Delay(_autoLoginWaitTimes[sequence], ct);
            if (ct.IsCancellationRequested)
            {
                return;
            }
            if (!_subscriptionManager.ConnectingOrConnected)
            {
                await Connect();
                if (ct.IsCancellationRequested)
                {
                    return;
                }
                await WaitAndLogin(sequence + 1, ct);
            }
        }

        /// <summary>
        /// Status text from the manager. UpdateConnectionStatus moves it onto the UI thread.
        /// </summary>
        private void OnConnectionStatus(object? sender, string message)
        {
            if (IsDisposed || Disposing)
            {
                return;
            }

            UpdateConnectionStatus(message);
        }

        /// <summary>
        /// Set while code changes toggles, so ToggleFreeFloatingWindowsOnValueChanged does not
        /// treat those changes as user actions.
        /// </summary>
        private bool UpdatingValues { get; set; }

        /// <summary>
        /// Copies the saved configuration into the controls and sets the current language. Any
        /// exception, such as a stored password that is not valid Base64 or does not decrypt,
        /// clears the password box and is logged.
        /// </summary>
        private void InitFormFields()
        {
            try
            {
                if (ApplicationUtils.GlobalConfiguration != null)
                {
                    UpdatingValues = true;
                    txtQuotesServer.Text = "";
                    txtQuotesServer.Text = BaseUtils.ConfigUtils.GetConfigString("QuotesServer", null);
                    toggleFreeFloatingWindows.IsOn = ApplicationUtils.GlobalConfiguration.IsNonMdi;
                    toggleTurnOffCompression.IsOn = true;
                    toggleSavePassword.IsOn = ApplicationUtils.GlobalConfiguration.SavePassword;
                    utextUserName.Text = ApplicationUtils.GlobalConfiguration.UserName;
                    // An empty stored password means Save Password was off when
                    // SaveConnectionParameters last ran, so there is nothing to decrypt.
                    if (!string.IsNullOrEmpty(ApplicationUtils.GlobalConfiguration.Password))
                    {
                        utextPassword.Text = Decrypt(ApplicationUtils.GlobalConfiguration.Password, PassPhrase);
                    }

                    // The language name is trimmed before lookup, and a blank name falls back to
                    // the en-029 culture.
                    if (ApplicationUtils.GlobalConfiguration.Language != null)
                    {
                        ApplicationUtils.GlobalConfiguration.Language = ApplicationUtils.GlobalConfiguration.Language.Trim();
                    }
                    if (ApplicationUtils.GlobalConfiguration == null ||
                        string.IsNullOrEmpty(ApplicationUtils.GlobalConfiguration.Language))
                    {
                        DataManager.CurrentLang_CultName = DataManager.GetLanguage_FromCulture("en-029");
                    }
                    else
                    {
                        DataManager.CurrentLang_CultName =
                            DataManager.GetLanguage_FromCulture(ApplicationUtils.GlobalConfiguration.Language);
                    }
                    UpdatingValues = false;
                }
            }
            catch (Exception e)
            {
                utextPassword.Text = string.Empty;
                Logging.LogException(e);
            }
        }

        /// <summary>
        /// Heartbeat handler; it only raises the flag that the timer tick consumes.
        /// </summary>
        private void messages_evtNOP(object sender, EventArgs args)
        {
            _nopReceived = true;
        }

        /// <summary>
        /// Stops only an attempt that is still in progress, not an established connection. Close is
        /// then turned into a hide by ConnectionForm_FormClosing.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            if (_subscriptionManager.Connecting)
            {
                Disconnect();
            }

            Close();
        }

        /// <summary>
        /// Cancels any auto-login chain first, so a retry cannot undo the user's choice. While
        /// connecting or connected the button acts as Disconnect. Otherwise it is disabled to block
        /// double clicks, and Connect runs on the thread pool; Connect's finally block enables it
        /// again.
        /// </summary>
        private void btnConnect_Click(object sender, EventArgs e)
        {
            _autoLoginCancellationToken?.Cancel();

            if (_subscriptionManager.ConnectingOrConnected)
            {
                Logging.Log("Info", nameof(ConnectionForm) + "." + nameof(btnConnect_Click), "User-initiated disconnect.");
                Disconnect();
            }
            else
            {
                btnConnect.Enabled = false;
                Task.Run(Connect);
            }
        }

        /// <summary>
        /// Wired to txtQuotesServer's KeyUp, so pressing Enter in the server box acts like clicking
        /// the connect button.
        /// </summary>
        private void txtPassword_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                btnConnect.PerformClick();
            }
        }

        /// <summary>
        /// Moves the caret to the end after each append, so the view follows the newest diagnostics
        /// output.
        /// </summary>
        private void textDiagnostics_ValueChanged(object sender, EventArgs e)
        {
            textDiagnostics.SelectionStart = textDiagnostics.TextLength;
            textDiagnostics.ScrollToCaret();
        }

        /// <summary>
        /// While connected the accept button is removed, so pressing Enter cannot disconnect by
        /// accident. The form hides itself when it is shown but cannot take focus.
        /// </summary>
        private void timerRefreshLabels_Tick(object sender, EventArgs e)
        {
            bool connectedOrConnecting = _subscriptionManager.ConnectingOrConnected;
            btnConnect.Text = connectedOrConnecting ? _disconnectText : _connectText;
            AcceptButton = connectedOrConnecting ? null :btnConnect;
            if (Visible && !CanFocus)
                Hide();

            var utcn = DateTime.UtcNow;

            try
            {
                // We need to establish a threshold as to how many NOP messages we don't receive within a specified interval.
                if (utcn.Subtract(_lastNopUpdate).TotalSeconds > 2)
                {
                    if (_nopReceived)
                    {
                        _missingNopMessages = 0;
                    }
                    else // no NOP message recvd since last interval
                    {
                        // Counts consecutive intervals with no heartbeat. Reaching 6 resets the
                        // count to zero and marks a heartbeat as received.
                        _missingNopMessages++;
                        if (_missingNopMessages >= 6)
                        {
                            _nopReceived = true;
                            _missingNopMessages = 0;
                        }
                    }
                    _nopReceived = false;
                }
            }
            catch (Exception ex)
            {
                Logging.LogException(ex);
            }

            // Detects the change to connected so "Connected!" is logged once. Resetting to
            // MinValue on disconnect lets the next connection log it again.
            if (_subscriptionManager.Connected)
            {
                if (_lastConnected == DateTime.MinValue)
                {
                    _lastConnected = DateTime.UtcNow;
                    UpdateConnectionStatus("Connected!");
                }
            }
            else
            {
                if (_lastConnected != DateTime.MinValue)
                {
                    _lastConnected = DateTime.MinValue;
                }
            }
        }

        /// <summary>
        /// Copies the embedded script to a temp path with a .cmd extension and runs it with both
        /// output streams captured. If the resource name does not match, the stream is null and the
        /// StreamReader constructor throws before any status changes.
        /// </summary>
        private void btnRunDiagnostics_Click(object sender, EventArgs e)
        {
            _runningDiagnosticsScript = string.Empty;
            textDiagnostics.Clear();
            using (var s = Assembly.GetExecutingAssembly().GetManifestResourceStream(DIAGNOSTIC_RESOURCE))
            using (var sr = new StreamReader(s))
            {
                var cmds = sr.ReadToEnd();
                _runningDiagnosticsScript = Path.ChangeExtension(Path.GetTempFileName(), "cmd");
                File.WriteAllText(_runningDiagnosticsScript, cmds);
            }

            if (_runningDiagnosticsScript != string.Empty)
            {
                // The Run and Copy buttons are disabled until process_Exited reports completion.
                UpdateDiagnosticsStatus(true, "Running...");

                // EnableRaisingEvents must be set before Start for Exited to fire. The output,
                // error and exit handlers run on thread-pool threads, which is why the update
                // helpers use Invoke.
                var diagProcess = new Process { EnableRaisingEvents = true }; 
                diagProcess.OutputDataReceived += process_OutputDataReceived;
                diagProcess.ErrorDataReceived += process_ErrorDataReceived;
                diagProcess.Exited += process_Exited;

                diagProcess.StartInfo.FileName  = _runningDiagnosticsScript;
                diagProcess.StartInfo.UseShellExecute        = false;
                diagProcess.StartInfo.RedirectStandardError  = true;
                diagProcess.StartInfo.RedirectStandardOutput = true;

                diagProcess.Start();
                // Asynchronous reads start only after Start. Both redirected pipes are drained, so
                // the script does not block on a full buffer.
                diagProcess.BeginErrorReadLine();
                diagProcess.BeginOutputReadLine();
            }
        }

        /// <summary>
        /// Removes the temp script and enables the Run and Copy buttons again.
        /// </summary>
        private void process_Exited(object? sender, EventArgs e)
        {
            File.Delete(_runningDiagnosticsScript);
            UpdateDiagnosticsStatus(false, "Completed.");
        }

        /// <summary>
        /// Blank stderr lines are skipped, and each error line is preceded by an empty line and the
        /// ERROR: prefix.
        /// </summary>
        private void process_ErrorDataReceived(object sender, DataReceivedEventArgs e)
        {
            if (!string.IsNullOrWhiteSpace(e.Data))
            {
                UpdateDiagnostics(Environment.NewLine + @"ERROR: " + e.Data);
            }
        }

        /// <summary>
        /// Data is null when the stream ends; that case appends an empty line rather than passing
        /// null.
        /// </summary>
        private void process_OutputDataReceived(object sender, DataReceivedEventArgs e)
        {
            UpdateDiagnostics(e.Data ?? "");
        }

        /// <summary>
        /// Invoke blocks the reader thread until the text is appended, so lines keep their order.
        /// The first line gets no leading newline; later ones do, so "A" followed by "B" becomes
        /// "A", newline, "B".
        /// </summary>
        private void UpdateDiagnostics(string newLine)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new Action(() => UpdateDiagnostics(newLine)));
            }
            else
            {
                textDiagnostics.Text += (textDiagnostics.Text == string.Empty ? newLine : Environment.NewLine + newLine);
            }
        }

        /// <summary>
        /// A system symbol message shows that data is flowing after login. The dialog then hides
        /// and counts the message as a heartbeat. The call is marshalled through btnConnect, which
        /// lives on the form's UI thread.
        /// </summary>
        private void OnSymbolMessage(object? sender, ISymbol symbol)
        {
            if (DataManager.IsClosing || IsDisposed)
            {
                return;
            }
            if (symbol.IsSysMessage())
            {
                if (btnConnect.InvokeRequired)
                {
                    btnConnect.Invoke(new Action<object?, ISymbol>(OnSymbolMessage), sender, symbol);
                }
                else
                {
                    Visible = false;
                    _nopReceived = true;
                }
            }
        }

        /// <summary>
        /// Passed to Authentication.Login on the certificate path. It never shows a prompt: it
        /// always returns false with a null token.
        /// </summary>
        static bool ShowPromptDelegate(string title, string username, bool isExternal, bool isDalmeTix, Authentication.LoginProcessingDelegate loginProcessing, out IToken? token)
        {
            token = null;
            return false;
        }

        /// <summary>
        /// Writes the controls directly, so it must be called on the UI thread.
        /// </summary>
        public void SetCredentials(string username, string password)
        {
            utextUserName.Text = username;
            utextPassword.Text = password;
        }

        /// <summary>
        /// Reads the trimmed credentials synchronously on the UI thread, clears stale agreement
        /// data, then takes one of three paths: certificate login, rejection of bad input, or user
        /// name and password login. It runs from the button click and from the auto-login chain.
        /// </summary>
        public async Task Connect()
        {
            string userName = string.Empty, password = string.Empty;
            RunOnUiThread(() =>
            {
                userName = utextUserName.Text.Trim();
                password = utextPassword.Text.Trim();
            });

            DataManager.AgreementWebPage = string.Empty;
            DataManager.AgreementWebPageToken = string.Empty;

            _missingNopMessages = 0;
            
            try
            {
                // The connection config is set up first, using the Windows user name and an empty
                // password. The authentication token is then obtained without a prompt and handed
                // to the manager before Login. The return statement still runs the finally block.
                if (this._useCertificate)
                {
                    RunOnUiThread(SetForUserNameAndPassword);
                    Authentication.Login(ShowPromptDelegate, "-", true, null);
                    _subscriptionManager.SecurityTokenProvider.SecurityToken = TZToken.DalmeTixToken;
                    await _subscriptionManager.Login((Action<Exception>)LogLoginFailure);
                    return;
                }
                else if (string.IsNullOrEmpty(userName) || string.IsNullOrEmpty(password))
                {
                    UpdateConnectionStatus("User name or Password is missing!");
                    return;
                }
                else if (userName.Contains("@"))
                {
                    UpdateConnectionStatus("User name requires Customer ID. E-mail is not allowed!");
                    return;
                }
                else
                {
                    // SetForUserNameAndPassword saves the settings and the connection config
                    // before PerformLogin. The result is a tuple whose first item is the login
                    // status and whose second is the server's message.
                    RunOnUiThread(SetForUserNameAndPassword);
                    var result = await _subscriptionManager.PerformLogin(userName, password, DeviceIdHelper.GenerateDeviceId(), (Action<Exception>)LogLoginFailure);
                    Logging.Log("Info", nameof(ConnectionForm), $"Login Returned: {result.Item1}");

                    // The two-factor dialog runs on the UI thread. If the user cancels, the result
                    // is turned into a failure status with a message, so the error branch below
                    // reports it.
                    if (result.Item1 == LoginStatus.MultiFactorCode)
                    {
                        UpdateConnectionStatus("Requesting Multi-Factor Code");
                        var multiFactor = TwoFactorDialog();
                        if (multiFactor.CodeEntered)
                        {
                            result = await _subscriptionManager.SendMultiFactorCode(multiFactor.Code, multiFactor.RememberDevice);
                        }
                        else
                        {
                            result = (LoginStatus.UnauthorizedStaff, "Multi-Factor Cancelled");
                        }
                    }

                    // Only failures are shown here. Success is logged by the timer tick once
                    // Connected becomes true.
                    if (result.Item1 != LoginStatus.Successful)
                    {
                        Logging.Log("Info", nameof(ConnectionForm), "Login Error Message: " + result.Item2);
                        UpdateConnectionStatus(result.Item2);
                    }
                }
            }
            catch (Exception ex)
            {
                // Every exception, whatever its cause, is logged and shown as "Server
                // Unreachable".
                LogLoginFailure(ex);
                UpdateConnectionStatus("Server Unreachable");
            }
            finally
            {
                // Runs on every path, including the early returns.
                SetConnectButtonEnable(true);
            }
        }

        /// <summary>
        /// Synchronous in both cases, so locals captured by the action are set by the time this
        /// returns.
        /// </summary>
        private void RunOnUiThread(Action action)
        {
            if (InvokeRequired)
            {
                Invoke(action);
            }
            else
            {
                action();
            }
        }

        /// <summary>
        /// The form stops being topmost so the modal dialog is not hidden behind it. Off the UI
        /// thread that change is queued with BeginInvoke ahead of the Invoke below, so it runs
        /// first. retVal is always set inside the Invoke, which justifies the null-forgiving
        /// return.
        /// </summary>
        private TwoFactorReturn TwoFactorDialog()
        {
            Logging.Log("Info", nameof(ConnectionForm), "Two Factor Authentication Request");
            TwoFactorReturn? retVal = null;

            SetFormTopmost(false);

            Invoke(() =>
            {
                using var frm = new TwoFactorAuthenticationForm {Parent = this.Parent};
                // ShowDialog blocks until the user closes the dialog. Only an OK result counts as
                // a code being entered.
                if (frm.ShowDialog() == DialogResult.OK)
                {
                    Logging.Log("Info", nameof(ConnectionForm), "user sent TFA Code");
                    retVal = new TwoFactorReturn {CodeEntered = true, Code = frm.SecurityCode, RememberDevice = frm.RememberDevice};
                }
                else
                {
                    Logging.Log("Info", nameof(ConnectionForm), "no TFA code sent");
                    retVal = new TwoFactorReturn {CodeEntered = false, Code = string.Empty, RememberDevice = false};
                }
            });

            SetFormTopmost(true);

            return retVal!;
        }

        /// <summary>
        /// Reads controls, so it must run on the UI thread. It publishes the credentials to
        /// DataManager, saves settings only on the password path, and hands the manager a
        /// QuotesConfig. The port comes from PortOverride, defaulting to 4527. The unchecked cast
        /// to ushort wraps large values, so 70000 becomes 4464.
        /// </summary>
        private void SetForUserNameAndPassword()
        {
            DataManager.UserName = _useCertificate ? Environment.UserName : utextUserName.Text.Trim();
            DataManager.Password = _useCertificate ? string.Empty : utextPassword.Text.Trim();

            if (!_useCertificate)
            {
                SaveConnectionParameters();
            }

            IConnectionConfig config = new MktDataProtocol.LegacyQuotesProtocol.QuotesConfig
            {
                HostName = txtQuotesServer.Text,
                DataServerIp1 = BaseUtils.ConfigUtils.GetConfigString("QuotesServer1", string.Empty),
                DataServerPort1 = (ushort) BaseUtils.ConfigUtils.GetConfigInteger("PortOverride", 4527),
                Username = DataManager.UserName,
                Password = DataManager.Password,
                UseCompression = true,
                ApplicationName = "DalmeTixV3",
                ApplicationVersion = Assembly.GetExecutingAssembly().GetName().Version?.ToString()
            };

            _subscriptionManager.SetConnectionConfig(config);

            Logging.Log("Info", nameof(ConnectionForm), "Starting Login for " + config.Username);

            UpdateConnectionStatus("Connecting to Contoso Brokerage");
        }

        /// <summary>
        /// Invoke throws once the form's handle is gone, for example after disposal; that exception
        /// is logged rather than raised.
        /// </summary>
        private void SetConnectButtonEnable(bool enable)
        {
            try
            {
                Invoke(new Action(() => btnConnect.Enabled = enable));
            }
            catch (Exception e)
            {
                Logging.LogException(e);
            }
        }

        /// <summary>
        /// Heartbeat state is reset before the manager disconnects, so missed intervals from the
        /// old session are not counted against the next one. Failures are logged.
        /// </summary>
        private void Disconnect()
        {
            try
            {
                _nopReceived = true;
                _missingNopMessages = 0;
                _subscriptionManager.Disconnect();
            }
            catch (Exception e)
            {
                Logging.LogException(e);
            }
        }

        private void MarkAsDisconnected()
        {
            UpdateConnectionStatus("Disconnected");
        }

        /// <summary>
        /// The form is never really closed. Hiding it keeps its state and event subscriptions for
        /// the next time it is shown.
        /// </summary>
        private void ConnectionForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            e.Cancel = true;
            Visible = false;
        }

        /// <summary>
        /// Localised text is reloaded each time the form is shown, and the form listens for
        /// language changes only while visible. It unsubscribes on hide, so the number of
        /// subscriptions does not grow with repeated show and hide.
        /// </summary>
        private void ConnectionForm_VisibleChanged(object sender, EventArgs e)
        {
            if (Visible)
            {
                LoadResourceData();
                DataManager.Delegate_LoadLangResouce += LoadResourceData;
                Activate();
                BringToFront();
                Activate();
            }
            else
            {
                DataManager.Delegate_LoadLangResouce -= LoadResourceData;
            }
        }

        private void ConnectionForm_MouseClick(object sender, MouseEventArgs e)
        {
            BringToFront();
        }

        /// <summary>
        /// When the user confirms, settings are saved before the main form closes. When they
        /// refuse, the toggle is flipped back inside an UpdatingValues guard, so the flip does not
        /// prompt again.
        /// </summary>
        private void ToggleFreeFloatingWindowsOnValueChanged(object? sender, EventArgs e)
        {
            if (UpdatingValues)
            {
                return;
            }
            if (MessageBox.Show(this, "In order for this feature to take effect you have to restart the application. Are you sure you want to close it now?", "Restart application",
                    MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
            {
                SaveConnectionParameters();
                DataManager.MainForm.ResetToDefaultSize();
                DataManager.MainForm.Close();

            }
            else
            {
                UpdatingValues = true;
                toggleFreeFloatingWindows.IsOn = !toggleFreeFloatingWindows.IsOn; // Restore the original value
                UpdatingValues = false;
            }
        }

        /// <summary>
        /// Writes the dialog's settings to the global configuration and saves it. With Save
        /// Password off, an empty string replaces the stored password and erases it. Any exception
        /// is logged rather than raised.
        /// </summary>
        private void SaveConnectionParameters()
        {
            try
            {
                // Null checking produces annoying warning. Not much value.
                ApplicationUtils.GlobalConfiguration.DevQuotesServer = txtQuotesServer.Text;
                ApplicationUtils.GlobalConfiguration.IsNonMdi = toggleFreeFloatingWindows.IsOn;
                ApplicationUtils.GlobalConfiguration.SavePassword = toggleSavePassword.IsOn;
                ApplicationUtils.GlobalConfiguration.UserName = utextUserName.Text;
                ApplicationUtils.GlobalConfiguration.Language = DataManager.CurrentLang_CultName;
                ApplicationUtils.GlobalConfiguration.Password =
                    toggleSavePassword.IsOn ? Encrypt(utextPassword.Text, PassPhrase) : string.Empty;
                ApplicationUtils.SaveGlobalConfiguration();
            }
            catch (Exception exception)
            {
                Logging.LogException(exception);
            }
        }

        /// <summary>
        /// The key is the 16-byte MD5 hash of the UTF-8 pass phrase, used with ECB mode and PKCS7
        /// padding; the output is Base64. A 5-character ASCII password gives 5 bytes, padded to one
        /// 8-byte block, which encodes to 12 Base64 characters.
        /// </summary>
        private static string Encrypt(string message, string passPhrase)
        {
            try
            {
                var utf8EncodedValue = new UTF8Encoding();

                using var tripleDes = TripleDES.Create();

                tripleDes.Key = MD5.HashData(utf8EncodedValue.GetBytes(passPhrase));
                tripleDes.Mode = System.Security.Cryptography.CipherMode.ECB;
                tripleDes.Padding = System.Security.Cryptography.PaddingMode.PKCS7;

                var data = utf8EncodedValue.GetBytes(message);

                using var encryptor = tripleDes.CreateEncryptor();
                var encryptionValue = encryptor.TransformFinalBlock(data, 0, data.Length);
                return Convert.ToBase64String(encryptionValue);
            }
            catch (CryptographicException ce)
            {
                Console.WriteLine(ce);
                throw;
            }
        }

        /// <summary>
        /// Exactly reverses Encrypt. A bad Base64 input throws FormatException, which is not caught
        /// here and reaches the caller's handler.
        /// </summary>
        private static string Decrypt(string message, string passPhrase)
        {
            try
            {
                var utf8EncodedValue = new UTF8Encoding();

                using var tripleDes = TripleDES.Create();

                tripleDes.Key = MD5.HashData(utf8EncodedValue.GetBytes(passPhrase));
                tripleDes.Mode = System.Security.Cryptography.CipherMode.ECB;
                tripleDes.Padding = System.Security.Cryptography.PaddingMode.PKCS7;

                var data = Convert.FromBase64String(message);
                using var decryptor = tripleDes.CreateDecryptor();
                var decrypted = decryptor.TransformFinalBlock(data, 0, data.Length);
                return utf8EncodedValue.GetString(decrypted);
            }
            catch (CryptographicException ce)
            {
                Console.WriteLine(ce);
                throw;
            }
        }

        private DateTime LastInvokeMessage { get; set; }
        /// <summary>
        /// Off the UI thread, it sleeps in 1 ms steps until at least 10 ms have passed since
        /// LastInvokeMessage, then runs itself through a blocking Invoke. On the UI thread, the
        /// message becomes the last status and is added to the capped history. For example, an 11th
        /// message is inserted at index 0 and the oldest, now at index 10, is removed.
        /// </summary>
        private void UpdateConnectionStatus(string message)
        {
            if (Disposing || IsDisposed)
            {
                return;
            }
            try
            {
                // Ensure that this executes on the UI thread.
                if (InvokeRequired)
                {
                    long elapsedTime = 1000;
                    do
                    {
                        elapsedTime = (long)DateTime.UtcNow.Subtract(LastInvokeMessage).TotalMilliseconds;
                        if (elapsedTime < 10)
                        {
                            Thread.Sleep(1);
                        }
                    } while (elapsedTime < 10);

                    Invoke(new Action(() => UpdateConnectionStatus(message)));
                }
                else
                {
                    LastConnectionStatus = message;
                    _connectionMessages.Insert(0, message);
                    if (_connectionMessages.Count > 10)
                    {
                        _connectionMessages.RemoveAt(_connectionMessages.Count - 1);
                    }
                    textConnectionStatus.Text = string.Join(Environment.NewLine, _connectionMessages);
                }
            }
            catch (Exception e)
            {
                Logging.LogException(e);
            }
        }

        /// <summary>
        /// The setter copies the text to labelLastConnectionMessage, so the field and the label
        /// always match.
        /// </summary>
        private string? LastConnectionStatus
        {
            get => _lastConnectionStatus;
            set
            {
                _lastConnectionStatus = value!;
                labelLastConnectionMessage.Text = value;
            }
        }

        /// <summary>
        /// Marshals onto the UI thread, then prefixes a spinner character while running and
        /// disables Run and Copy; a finished status enables them again. The characters are \, -, /
        /// and |, so a counter of 5 picks '-'.
        /// </summary>
        private void UpdateDiagnosticsStatus(bool started, string status)
        {
            try
            {
                if (IsDisposed)
                {
                    return;
                }
                // Ensure that this executes on the UI thread.
                if (InvokeRequired)
                {
                    Invoke(new Action(() => UpdateDiagnosticsStatus(started, status)));
                }
                else
                {
                    if (started)
                    {
                        status = $"{"\\-/|"[_spinner++ % 4]} {status}";
                    }

                    btnCopyDiagnostics.Enabled = !started;
                    btnRunDiagnostics.Enabled = !started;
                    
                    labelDiagnosisStatusResult.Text = status;
                }
            }
            catch (Exception ex)
            {
                Logging.LogException(ex);
            }
        }

        /// <summary>
        /// Runs on the UI thread as a click handler. Clipboard failures, such as the clipboard
        /// being held by another process, are only logged.
        /// </summary>
        private void btnCopyDiagnostics_Click(object sender, EventArgs e)
        {
            try
            {
                Clipboard.SetText(textDiagnostics.Text);
            }
            catch (Exception ex)
            {
                Logging.LogException(ex);
            }
        }

        /// <summary>
        /// Keeps the expander image and the form height in step with the group's new state. Refresh
        /// repaints at once.
        /// </summary>
        private void Expander_Click(object? sender, EventArgs e)
        {
            ultraExpandableAditionalSettingsGroup.Expanded = !ultraExpandableAditionalSettingsGroup.Expanded;
            ubAdditional.Appearance.Image = GetExpanderImage();
            SetHeight();
            this.Refresh();
        }

        /// <summary>
        /// Shared by the Run and Copy buttons, so a disabled button gets a dim border.
        /// </summary>
        private void ButtonEnabledChanged(object? sender, EventArgs e)
        {
            if (sender is UltraButton button)
            {
                button.Appearance.BorderColor = button.Enabled ? Color.WhiteSmoke : Color.DimGray;
            }
        }

        /// <summary>
        /// Chooses between the opened and closed image by the group's state; for the expanded state
        /// the resource is DraleNex.Images.Connection.ExpanderOpened.png. It returns null when the
        /// resource is missing.
        /// </summary>
        private Image? GetExpanderImage()
        {
            const string resourcePath = "DraleNex.Images.Connection.";
            var type = typeof(ConnectionForm);
            var image = ultraExpandableAditionalSettingsGroup.Expanded ? "ExpanderOpened" : "Expander";

            var assembly = Assembly.GetAssembly(type);
            var fileStream = assembly?.GetManifestResourceStream(resourcePath + image + ".png");

            return fileStream is null ? null : Image.FromStream(fileStream);
        }

        /// <summary>
        /// The form height is the top panel plus 40, plus the settings group when expanded. With
        /// the designer sizes that gives 250 + 40 = 290 collapsed and 290 + 535 = 825 expanded.
        /// </summary>
        private void SetHeight()
        {
            int height = panelTop.Height + 40;
            if (ultraExpandableAditionalSettingsGroup.Expanded)
            {
                height += ultraExpandableAditionalSettingsGroup.Height;
            }

            Height = height;
        }

        /// <summary>
        /// A WM_ENABLE message with wParam zero means the window is being disabled, as Windows does
        /// to owners of modal dialogs. The form enables itself again and swallows the message, so
        /// it stays usable. Every other message goes to the base handler.
        /// </summary>
        protected override void WndProc(ref Message msg)
        {
            if (msg.Msg == WM_ENABLE)
            {
                if (msg.WParam == IntPtr.Zero)
                {
                    EnableWindow(Handle, true);
                    return;
                }
            }
            base.WndProc(ref msg);
        }

        /// <summary>
        /// Error callback passed to the manager's login calls and used by Connect's catch block. It
        /// saves the exception through ApplicationUtils without raising it again.
        /// </summary>
        private static void LogLoginFailure(Exception ex)
        {
            ApplicationUtils.HandleExceptionAndSaveToFile(ex, false, nameof(LogLoginFailure));
        }

        /// <summary>
        /// Off the UI thread this queues the change and returns without waiting.
        /// </summary>
        private void SetFormTopmost(bool topMost)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new Action<bool>(UpdateTopMost), topMost);
            }
            else
            {
                UpdateTopMost(topMost);
            }
        }

        private void UpdateTopMost(bool topMost)
        {
            TopMost = topMost;
        }

        /// <summary>
        /// Disposing components also disposes the refresh timer and the toolbars manager it owns.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Besides the layout, this method subscribes the Load, VisibleChanged, FormClosing and
        /// MouseClick handlers, the button, editor and timer handlers, and the shared
        /// ButtonEnabledChanged border handler.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            var resources = new ComponentResourceManager(typeof(ConnectionForm));
            var appearance1 = new Infragistics.Win.Appearance();
            var appearance2 = new Infragistics.Win.Appearance();
            var appearance3 = new Infragistics.Win.Appearance();
            var appearance4 = new Infragistics.Win.Appearance();
            var appearance5 = new Infragistics.Win.Appearance();
            var appearance6 = new Infragistics.Win.Appearance();
            var appearance7 = new Infragistics.Win.Appearance();
            var appearance8 = new Infragistics.Win.Appearance();
            var appearance9 = new Infragistics.Win.Appearance();
            var appearance10 = new Infragistics.Win.Appearance();
            var appearance11 = new Infragistics.Win.Appearance();
            var appearance12 = new Infragistics.Win.Appearance();
            var appearance13 = new Infragistics.Win.Appearance();
            var appearance14 = new Infragistics.Win.Appearance();
            var appearance15 = new Infragistics.Win.Appearance();
            var appearance16 = new Infragistics.Win.Appearance();
            var appearance17 = new Infragistics.Win.Appearance();
            var appearance18 = new Infragistics.Win.Appearance();
            var appearance19 = new Infragistics.Win.Appearance();
            var appearance20 = new Infragistics.Win.Appearance();
            var appearance21 = new Infragistics.Win.Appearance();
            ultraExpandableAditionalSettingsGroup = new UltraExpandableGroupBox();
            ultraExpandableGroupBoxPanel1 = new UltraExpandableGroupBoxPanel();
            toggleFreeFloatingWindows = new ToggleSwitch();
            toggleTurnOffCompression = new ToggleSwitch();
            btnCopyDiagnostics = new UltraButton();
            textDiagnostics = new UltraTextEditor();
            btnRunDiagnostics = new UltraButton();
            labelDiagnosisStatusResult = new UltraLabel();
            labelDiagnosticsStatus = new UltraLabel();
            ultraLabel7 = new UltraLabel();
            ultraLabel6 = new UltraLabel();
            ultraLabel4 = new UltraLabel();
            ultraLabel3 = new UltraLabel();
            txtQuotesServer = new UltraTextEditor();
            ultraLabel2 = new UltraLabel();
            textConnectionStatus = new UltraTextEditor();
            timerRefreshLabels = new System.Windows.Forms.Timer(components);
            ultraToolbarsManager1 = new UltraToolbarsManager(components);
            ExtremeBaseForm_Fill_Panel = new Panel();
            panelTop = new UltraPanel();
            ubAdditional = new UltraButton();
            labelLastConnectionMessage = new UltraLabel();
            toggleSavePassword = new ToggleSwitch();
            ultraLabel1 = new UltraLabel();
            utextPassword = new UltraTextEditor();
            utextUserName = new UltraTextEditor();
            pictureLogo = new UltraPictureBox();
            btnCancel = new UltraButton();
            btnConnect = new UltraButton();
            _ExtremeBaseForm_Toolbars_Dock_Area_Left = new UltraToolbarsDockArea();
            _ExtremeBaseForm_Toolbars_Dock_Area_Right = new UltraToolbarsDockArea();
            _ExtremeBaseForm_Toolbars_Dock_Area_Top = new UltraToolbarsDockArea();
            _ExtremeBaseForm_Toolbars_Dock_Area_Bottom = new UltraToolbarsDockArea();
            ((ISupportInitialize)ultraExpandableAditionalSettingsGroup).BeginInit();
            ultraExpandableAditionalSettingsGroup.SuspendLayout();
            ultraExpandableGroupBoxPanel1.SuspendLayout();
            ((ISupportInitialize)textDiagnostics).BeginInit();
            ((ISupportInitialize)txtQuotesServer).BeginInit();
            ((ISupportInitialize)textConnectionStatus).BeginInit();
            ((ISupportInitialize)ultraToolbarsManager1).BeginInit();
            ExtremeBaseForm_Fill_Panel.SuspendLayout();
            panelTop.ClientArea.SuspendLayout();
            panelTop.SuspendLayout();
            ((ISupportInitialize)utextPassword).BeginInit();
            ((ISupportInitialize)utextUserName).BeginInit();
            SuspendLayout();
            //
            // ultraExpandableAditionalSettingsGroup
            //
            ultraExpandableAditionalSettingsGroup.BorderStyle = GroupBoxBorderStyle.RectangularSolid;
            ultraExpandableAditionalSettingsGroup.Controls.Add(ultraExpandableGroupBoxPanel1);
            ultraExpandableAditionalSettingsGroup.ExpandedSize = new Size(402, 535);
            ultraExpandableAditionalSettingsGroup.ExpansionIndicator = GroupBoxExpansionIndicator.None;
            ultraExpandableAditionalSettingsGroup.Location = new Point(0, 255);
            ultraExpandableAditionalSettingsGroup.Name = "ultraExpandableAditionalSettingsGroup";
            ultraExpandableAditionalSettingsGroup.ShowFocus = false;
            ultraExpandableAditionalSettingsGroup.Size = new Size(402, 535);
            ultraExpandableAditionalSettingsGroup.TabIndex = 6;
            ultraExpandableAditionalSettingsGroup.TabStop = false;
            //
            // ultraExpandableGroupBoxPanel1
            //
            ultraExpandableGroupBoxPanel1.Controls.Add(toggleFreeFloatingWindows);
            ultraExpandableGroupBoxPanel1.Controls.Add(toggleTurnOffCompression);
            ultraExpandableGroupBoxPanel1.Controls.Add(btnCopyDiagnostics);
            ultraExpandableGroupBoxPanel1.Controls.Add(textDiagnostics);
            ultraExpandableGroupBoxPanel1.Controls.Add(btnRunDiagnostics);
            ultraExpandableGroupBoxPanel1.Controls.Add(labelDiagnosisStatusResult);
            ultraExpandableGroupBoxPanel1.Controls.Add(labelDiagnosticsStatus);
            ultraExpandableGroupBoxPanel1.Controls.Add(ultraLabel7);
            ultraExpandableGroupBoxPanel1.Controls.Add(ultraLabel6);
            ultraExpandableGroupBoxPanel1.Controls.Add(ultraLabel4);
            ultraExpandableGroupBoxPanel1.Controls.Add(ultraLabel3);
            ultraExpandableGroupBoxPanel1.Controls.Add(txtQuotesServer);
            ultraExpandableGroupBoxPanel1.Controls.Add(ultraLabel2);
            ultraExpandableGroupBoxPanel1.Controls.Add(textConnectionStatus);
            ultraExpandableGroupBoxPanel1.Dock = DockStyle.Fill;
            ultraExpandableGroupBoxPanel1.Location = new Point(0, 0);
            ultraExpandableGroupBoxPanel1.Name = "ultraExpandableGroupBoxPanel1";
            ultraExpandableGroupBoxPanel1.Size = new Size(402, 535);
            ultraExpandableGroupBoxPanel1.TabIndex = 0;
            //
            // toggleFreeFloatingWindows
            //
            toggleFreeFloatingWindows.BackgroundImage = (Image)resources.GetObject("toggleFreeFloatingWindows.BackgroundImage");
            toggleFreeFloatingWindows.BackgroundImageLayout = ImageLayout.Stretch;
            toggleFreeFloatingWindows.BorderShadowColor = Color.Empty;
            toggleFreeFloatingWindows.Image = resources.GetObject("toggleFreeFloatingWindows.Image");
            toggleFreeFloatingWindows.IsOn = false;
            toggleFreeFloatingWindows.Location = new Point(340, 211);
            toggleFreeFloatingWindows.Name = "toggleFreeFloatingWindows";
            toggleFreeFloatingWindows.Size = new Size(43, 24);
            toggleFreeFloatingWindows.TabIndex = 9;
            toggleFreeFloatingWindows.TabStop = true;
            //
            // toggleTurnOffCompression
            //
            toggleTurnOffCompression.BackgroundImage = (Image)resources.GetObject("toggleTurnOffCompression.BackgroundImage");
            toggleTurnOffCompression.BackgroundImageLayout = ImageLayout.Stretch;
            toggleTurnOffCompression.BorderShadowColor = Color.Empty;
            toggleTurnOffCompression.Image = resources.GetObject("toggleTurnOffCompression.Image");
            toggleTurnOffCompression.IsOn = false;
            toggleTurnOffCompression.Location = new Point(340, 150);
            toggleTurnOffCompression.Name = "toggleTurnOffCompression";
            toggleTurnOffCompression.Size = new Size(43, 24);
            toggleTurnOffCompression.TabIndex = 7;
            toggleTurnOffCompression.TabStop = true;
            toggleTurnOffCompression.Visible = false;
            //
            // btnCopyDiagnostics
            //
            appearance1.BackColor = Color.FromArgb(90, 90, 90);
            appearance1.BackColorDisabled = Color.FromArgb(60, 60, 60);
            appearance1.BorderColor = Color.DimGray;
            appearance1.FontData.BoldAsString = "True";
            appearance1.FontData.Name = "Verdana";
            appearance1.FontData.SizeInPoints = 12F;
            appearance1.ForeColor = Color.WhiteSmoke;
            appearance1.ForeColorDisabled = Color.Gray;
            appearance1.ThemedElementAlpha = Infragistics.Win.Alpha.Transparent;
            btnCopyDiagnostics.Appearance = appearance1;
            btnCopyDiagnostics.Enabled = false;
            btnCopyDiagnostics.Location = new Point(202, 489);
            btnCopyDiagnostics.Name = "btnCopyDiagnostics";
            btnCopyDiagnostics.Size = new Size(185, 35);
            btnCopyDiagnostics.TabIndex = 13;
            btnCopyDiagnostics.Text = "Copy";
            btnCopyDiagnostics.UseAppStyling = false;
            btnCopyDiagnostics.EnabledChanged += ButtonEnabledChanged;
            btnCopyDiagnostics.Click += btnCopyDiagnostics_Click;
            //
            // textDiagnostics
            //
            textDiagnostics.AcceptsTab = true;
            textDiagnostics.AlwaysInEditMode = true;
            appearance2.BackColor = Color.FromArgb(90, 90, 90);
            appearance2.ForeColor = Color.WhiteSmoke;
            textDiagnostics.Appearance = appearance2;
            textDiagnostics.BackColor = Color.FromArgb(90, 90, 90);
            textDiagnostics.Font = new Font("Consolas", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            textDiagnostics.Location = new Point(10, 311);
            textDiagnostics.Multiline = true;
            textDiagnostics.Name = "textDiagnostics";
            textDiagnostics.ReadOnly = true;
            textDiagnostics.Scrollbars = ScrollBars.Vertical;
            textDiagnostics.Size = new Size(377, 168);
            textDiagnostics.TabIndex = 11;
            textDiagnostics.ValueChanged += textDiagnostics_ValueChanged;
            //
            // btnRunDiagnostics
            //
            appearance3.BackColor = Color.FromArgb(90, 90, 90);
            appearance3.BackColorDisabled = Color.FromArgb(60, 60, 60);
            appearance3.BorderColor = Color.WhiteSmoke;
            appearance3.FontData.BoldAsString = "True";
            appearance3.FontData.Name = "Verdana";
            appearance3.FontData.SizeInPoints = 12F;
            appearance3.ForeColor = Color.WhiteSmoke;
            appearance3.ForeColorDisabled = Color.Gray;
            appearance3.ThemedElementAlpha = Infragistics.Win.Alpha.Transparent;
            btnRunDiagnostics.Appearance = appearance3;
            btnRunDiagnostics.Location = new Point(10, 489);
            btnRunDiagnostics.Name = "btnRunDiagnostics";
            btnRunDiagnostics.Size = new Size(185, 35);
            btnRunDiagnostics.TabIndex = 12;
            btnRunDiagnostics.Text = "Run";
            btnRunDiagnostics.UseAppStyling = false;
            btnRunDiagnostics.EnabledChanged += ButtonEnabledChanged;
            btnRunDiagnostics.Click += btnRunDiagnostics_Click;
            //
            // labelDiagnosisStatusResult
            //
            appearance4.FontData.Name = "Verdana";
            appearance4.FontData.SizeInPoints = 10F;
            appearance4.ForeColor = Color.WhiteSmoke;
            appearance4.TextVAlignAsString = "Bottom";
            labelDiagnosisStatusResult.Appearance = appearance4;
            labelDiagnosisStatusResult.Location = new Point(77, 289);
            labelDiagnosisStatusResult.Name = "labelDiagnosisStatusResult";
            labelDiagnosisStatusResult.Size = new Size(306, 23);
            labelDiagnosisStatusResult.TabIndex = 24;
            //
            // labelDiagnosticsStatus
            //
            appearance5.FontData.Name = "Verdana";
            appearance5.FontData.SizeInPoints = 10F;
            appearance5.ForeColor = Color.WhiteSmoke;
            appearance5.TextVAlignAsString = "Bottom";
            labelDiagnosticsStatus.Appearance = appearance5;
            labelDiagnosticsStatus.Location = new Point(10, 289);
            labelDiagnosticsStatus.Name = "labelDiagnosticsStatus";
            labelDiagnosticsStatus.Size = new Size(67, 23);
            labelDiagnosticsStatus.TabIndex = 23;
            labelDiagnosticsStatus.Text = "Status: ";
            //
            // ultraLabel7
            //
            appearance6.FontData.BoldAsString = "True";
            appearance6.FontData.Name = "Verdana";
            appearance6.FontData.SizeInPoints = 12F;
            appearance6.ForeColor = Color.WhiteSmoke;
            appearance6.ImageVAlign = Infragistics.Win.VAlign.Bottom;
            appearance6.TextHAlignAsString = "Center";
            appearance6.TextVAlignAsString = "Middle";
            ultraLabel7.Appearance = appearance6;
            ultraLabel7.Location = new Point(2, 265);
            ultraLabel7.Name = "ultraLabel7";
            ultraLabel7.Size = new Size(397, 28);
            ultraLabel7.TabIndex = 32;
            ultraLabel7.Text = "Diagnostics";
            //
            // ultraLabel6
            //
            appearance7.FontData.Name = "Verdana";
            appearance7.FontData.SizeInPoints = 11F;
            appearance7.ForeColor = Color.WhiteSmoke;
            ultraLabel6.Appearance = appearance7;
            ultraLabel6.Location = new Point(10, 212);
            ultraLabel6.Name = "ultraLabel6";
            ultraLabel6.Size = new Size(202, 23);
            ultraLabel6.TabIndex = 31;
            ultraLabel6.Text = "Free-Floating windows";
            //
            // ultraLabel4
            //
            appearance8.FontData.BoldAsString = "True";
            appearance8.FontData.Name = "Verdana";
            appearance8.FontData.SizeInPoints = 12F;
            appearance8.ForeColor = Color.WhiteSmoke;
            appearance8.ImageVAlign = Infragistics.Win.VAlign.Bottom;
            appearance8.TextHAlignAsString = "Center";
            appearance8.TextVAlignAsString = "Bottom";
            ultraLabel4.Appearance = appearance8;
            ultraLabel4.Location = new Point(0, 176);
            ultraLabel4.Name = "ultraLabel4";
            ultraLabel4.Size = new Size(397, 28);
            ultraLabel4.TabIndex = 27;
            ultraLabel4.Text = "Settings";
            //
            // ultraLabel3
            //
            appearance9.FontData.Name = "Verdana";
            appearance9.FontData.SizeInPoints = 11F;
            appearance9.ForeColor = Color.WhiteSmoke;
            ultraLabel3.Appearance = appearance9;
            ultraLabel3.Location = new Point(10, 151);
            ultraLabel3.Name = "ultraLabel3";
            ultraLabel3.Size = new Size(202, 23);
            ultraLabel3.TabIndex = 26;
            ultraLabel3.Text = "Turn Off Compression";
            ultraLabel3.Visible = false;
            //
            // txtQuotesServer
            //
            appearance10.BackColor = Color.FromArgb(90, 90, 90);
            appearance10.FontData.Name = "Verdana";
            appearance10.FontData.SizeInPoints = 10F;
            appearance10.ForeColor = Color.WhiteSmoke;
            txtQuotesServer.Appearance = appearance10;
            txtQuotesServer.BackColor = Color.FromArgb(90, 90, 90);
            txtQuotesServer.Location = new Point(10, 150);
            txtQuotesServer.Name = "txtQuotesServer";
            txtQuotesServer.NullText = "Specific Server";
            txtQuotesServer.Size = new Size(377, 25);
            txtQuotesServer.TabIndex = 6;
            txtQuotesServer.KeyUp += txtPassword_KeyUp;
            //
            // ultraLabel2
            //
            appearance11.FontData.BoldAsString = "True";
            appearance11.FontData.Name = "Verdana";
            appearance11.FontData.SizeInPoints = 12F;
            appearance11.ForeColor = Color.WhiteSmoke;
            appearance11.ImageVAlign = Infragistics.Win.VAlign.Bottom;
            appearance11.TextHAlignAsString = "Center";
            appearance11.TextVAlignAsString = "Bottom";
            ultraLabel2.Appearance = appearance11;
            ultraLabel2.Location = new Point(0, -11);
            ultraLabel2.Name = "ultraLabel2";
            ultraLabel2.Size = new Size(397, 28);
            ultraLabel2.TabIndex = 24;
            ultraLabel2.Text = "Connection";
            //
            // textConnectionStatus
            //
            textConnectionStatus.AcceptsTab = true;
            textConnectionStatus.AlwaysInEditMode = true;
            appearance12.BackColor = Color.FromArgb(90, 90, 90);
            appearance12.ForeColor = Color.WhiteSmoke;
            textConnectionStatus.Appearance = appearance12;
            textConnectionStatus.BackColor = Color.FromArgb(90, 90, 90);
            textConnectionStatus.Location = new Point(10, 23);
            textConnectionStatus.Multiline = true;
            textConnectionStatus.Name = "textConnectionStatus";
            textConnectionStatus.ReadOnly = true;
            textConnectionStatus.Scrollbars = ScrollBars.Vertical;
            textConnectionStatus.Size = new Size(377, 121);
            textConnectionStatus.TabIndex = 23;
            textConnectionStatus.TabStop = false;
            //
            // timerRefreshLabels
            //
            timerRefreshLabels.Enabled = true;
            timerRefreshLabels.Tick += timerRefreshLabels_Tick;
            //
            // ultraToolbarsManager1
            //
            ultraToolbarsManager1.DesignerFlags = 1;
            ultraToolbarsManager1.DockWithinContainer = this;
            ultraToolbarsManager1.DockWithinContainerBaseType = typeof(ExtremeBaseForm);
            ultraToolbarsManager1.FormDisplayStyle = FormDisplayStyle.RoundedSizable;
            ultraToolbarsManager1.MdiMergeable = false;
            //
            // ExtremeBaseForm_Fill_Panel
            //
            ExtremeBaseForm_Fill_Panel.AutoSize = true;
            ExtremeBaseForm_Fill_Panel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            ExtremeBaseForm_Fill_Panel.Controls.Add(ultraExpandableAditionalSettingsGroup);
            ExtremeBaseForm_Fill_Panel.Controls.Add(panelTop);
            ExtremeBaseForm_Fill_Panel.Cursor = Cursors.Default;
            ExtremeBaseForm_Fill_Panel.Dock = DockStyle.Fill;
            ExtremeBaseForm_Fill_Panel.Location = new Point(8, 32);
            ExtremeBaseForm_Fill_Panel.Name = "ExtremeBaseForm_Fill_Panel";
            ExtremeBaseForm_Fill_Panel.Size = new Size(397, 797);
            ExtremeBaseForm_Fill_Panel.TabIndex = 0;
            //
            // panelTop
            //
            panelTop.ClientArea.Controls.Add(ubAdditional);
            panelTop.ClientArea.Controls.Add(labelLastConnectionMessage);
            panelTop.ClientArea.Controls.Add(toggleSavePassword);
            panelTop.ClientArea.Controls.Add(ultraLabel1);
            panelTop.ClientArea.Controls.Add(utextPassword);
            panelTop.ClientArea.Controls.Add(utextUserName);
            panelTop.ClientArea.Controls.Add(pictureLogo);
            panelTop.ClientArea.Controls.Add(btnCancel);
            panelTop.ClientArea.Controls.Add(btnConnect);
            panelTop.Dock = DockStyle.Top;
            panelTop.Location = new Point(0, 0);
            panelTop.Name = "panelTop";
            panelTop.Size = new Size(397, 250);
            panelTop.TabIndex = 7;
            panelTop.TabStop = false;
            //
            // ubAdditional
            //
            appearance13.BackColor = Color.Transparent;
            appearance13.BorderAlpha = Infragistics.Win.Alpha.Transparent;
            appearance13.BorderColor = Color.Transparent;
            appearance13.FontData.BoldAsString = "False";
            appearance13.FontData.Name = "Verdana";
            appearance13.FontData.SizeInPoints = 10F;
            appearance13.ForeColor = Color.WhiteSmoke;
            appearance13.ForeColorDisabled = Color.DarkGray;
            appearance13.ThemedElementAlpha = Infragistics.Win.Alpha.Transparent;
            ubAdditional.Appearance = appearance13;
            ubAdditional.Location = new Point(92, 218);
            ubAdditional.Name = "ubAdditional";
            ubAdditional.Size = new Size(213, 29);
            ubAdditional.TabIndex = 5;
            ubAdditional.Text = "Additional Settings && Info";
            ubAdditional.UseAppStyling = false;
            ubAdditional.Click += Expander_Click;
            //
            // labelLastConnectionMessage
            //
            appearance14.FontData.Name = "Verdana";
            appearance14.ForeColor = Color.WhiteSmoke;
            appearance14.TextVAlignAsString = "Middle";
            labelLastConnectionMessage.Appearance = appearance14;
            labelLastConnectionMessage.Location = new Point(10, 192);
            labelLastConnectionMessage.Name = "labelLastConnectionMessage";
            labelLastConnectionMessage.Size = new Size(373, 20);
            labelLastConnectionMessage.TabIndex = 34;
            //
            // toggleSavePassword
            //
            toggleSavePassword.BackgroundImage = (Image)resources.GetObject("toggleSavePassword.BackgroundImage");
            toggleSavePassword.BackgroundImageLayout = ImageLayout.Stretch;
            toggleSavePassword.BorderShadowColor = Color.Empty;
            toggleSavePassword.Image = resources.GetObject("toggleSavePassword.Image");
            toggleSavePassword.IsOn = false;
            toggleSavePassword.Location = new Point(344, 117);
            toggleSavePassword.Name = "toggleSavePassword";
            toggleSavePassword.Size = new Size(43, 24);
            toggleSavePassword.TabIndex = 2;
            toggleSavePassword.TabStop = true;
            //
            // ultraLabel1
            //
            appearance15.FontData.Name = "Verdana";
            appearance15.FontData.SizeInPoints = 11F;
            appearance15.ForeColor = Color.WhiteSmoke;
            ultraLabel1.Appearance = appearance15;
            ultraLabel1.Location = new Point(10, 118);
            ultraLabel1.Name = "ultraLabel1";
            ultraLabel1.Size = new Size(202, 23);
            ultraLabel1.TabIndex = 33;
            ultraLabel1.Text = "Save Password";
            //
            // utextPassword
            //
            appearance16.BackColor = Color.FromArgb(90, 90, 90);
            appearance16.BorderColor = Color.WhiteSmoke;
            appearance16.FontData.Name = "Verdana";
            appearance16.ForeColor = Color.WhiteSmoke;
            utextPassword.Appearance = appearance16;
            utextPassword.BackColor = Color.FromArgb(90, 90, 90);
            utextPassword.DisplayStyle = Infragistics.Win.EmbeddableElementDisplayStyle.Office2007;
            utextPassword.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
            utextPassword.Location = new Point(202, 87);
            utextPassword.Name = "utextPassword";
            utextPassword.NullText = "PASSWORD";
            appearance17.FontData.ItalicAsString = "True";
            utextPassword.NullTextAppearance = appearance17;
            utextPassword.PasswordChar = '*';
            utextPassword.Size = new Size(185, 25);
            utextPassword.TabIndex = 1;
            utextPassword.UseAppStyling = false;
            utextPassword.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            //
            // utextUserName
            //
            appearance18.BackColor = Color.FromArgb(90, 90, 90);
            appearance18.BorderColor = Color.WhiteSmoke;
            appearance18.FontData.Name = "Verdana";
            appearance18.ForeColor = Color.WhiteSmoke;
            utextUserName.Appearance = appearance18;
            utextUserName.BackColor = Color.FromArgb(90, 90, 90);
            utextUserName.CharacterCasing = CharacterCasing.Upper;
            utextUserName.DisplayStyle = Infragistics.Win.EmbeddableElementDisplayStyle.Office2007;
            utextUserName.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
            utextUserName.Location = new Point(10, 87);
            utextUserName.Name = "utextUserName";
            utextUserName.NullText = "USER NAME";
            appearance19.FontData.ItalicAsString = "True";
            utextUserName.NullTextAppearance = appearance19;
            utextUserName.Size = new Size(185, 25);
            utextUserName.TabIndex = 0;
            utextUserName.UseAppStyling = false;
            utextUserName.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            //
            // pictureLogo
            //
            pictureLogo.BorderShadowColor = Color.Empty;
            pictureLogo.Image = resources.GetObject("pictureLogo.Image");
            pictureLogo.Location = new Point(11, 6);
            pictureLogo.Name = "pictureLogo";
            pictureLogo.Size = new Size(376, 70);
            pictureLogo.TabIndex = 32;
            pictureLogo.UseAppStyling = false;
            pictureLogo.UseOsThemes = Infragistics.Win.DefaultableBoolean.True;
            //
            // btnCancel
            //
            appearance20.BackColor = Color.FromArgb(90, 90, 90);
            appearance20.BorderColor = Color.WhiteSmoke;
            appearance20.FontData.BoldAsString = "True";
            appearance20.FontData.Name = "Verdana";
            appearance20.FontData.SizeInPoints = 12F;
            appearance20.ForeColor = Color.WhiteSmoke;
            appearance20.ForeColorDisabled = Color.DarkGray;
            appearance20.ThemedElementAlpha = Infragistics.Win.Alpha.Transparent;
            btnCancel.Appearance = appearance20;
            btnCancel.Location = new Point(202, 151);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new Size(185, 35);
            btnCancel.TabIndex = 4;
            btnCancel.Text = "CANCEL";
            btnCancel.UseAppStyling = false;
            btnCancel.Click += btnCancel_Click;
            //
            // btnConnect
            //
            appearance21.BackColor = Color.FromArgb(73, 195, 132);
            appearance21.BackColorDisabled = Color.FromArgb(73, 195, 132);
            appearance21.FontData.BoldAsString = "True";
            appearance21.FontData.Name = "Verdana";
            appearance21.FontData.SizeInPoints = 12F;
            appearance21.ForeColor = Color.WhiteSmoke;
            appearance21.ForeColorDisabled = Color.DimGray;
            appearance21.ThemedElementAlpha = Infragistics.Win.Alpha.Transparent;
            btnConnect.Appearance = appearance21;
            btnConnect.Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            btnConnect.Location = new Point(10, 151);
            btnConnect.Name = "btnConnect";
            btnConnect.Size = new Size(185, 35);
            btnConnect.TabIndex = 3;
            btnConnect.Text = "CONNECT";
            btnConnect.UseAppStyling = false;
            btnConnect.Click += btnConnect_Click;
            //
            // _ExtremeBaseForm_Toolbars_Dock_Area_Left
            //
            _ExtremeBaseForm_Toolbars_Dock_Area_Left.AccessibleRole = AccessibleRole.Grouping;
            _ExtremeBaseForm_Toolbars_Dock_Area_Left.BackColor = Color.FromArgb(191, 219, 255);
            _ExtremeBaseForm_Toolbars_Dock_Area_Left.DockedPosition = DockedPosition.Left;
            _ExtremeBaseForm_Toolbars_Dock_Area_Left.ForeColor = SystemColors.ControlText;
            _ExtremeBaseForm_Toolbars_Dock_Area_Left.InitialResizeAreaExtent = 8;
            _ExtremeBaseForm_Toolbars_Dock_Area_Left.Location = new Point(0, 32);
            _ExtremeBaseForm_Toolbars_Dock_Area_Left.Name = "_ExtremeBaseForm_Toolbars_Dock_Area_Left";
            _ExtremeBaseForm_Toolbars_Dock_Area_Left.Size = new Size(8, 797);
            _ExtremeBaseForm_Toolbars_Dock_Area_Left.ToolbarsManager = ultraToolbarsManager1;
            //
            // _ExtremeBaseForm_Toolbars_Dock_Area_Right
            //
            _ExtremeBaseForm_Toolbars_Dock_Area_Right.AccessibleRole = AccessibleRole.Grouping;
            _ExtremeBaseForm_Toolbars_Dock_Area_Right.BackColor = Color.FromArgb(191, 219, 255);
            _ExtremeBaseForm_Toolbars_Dock_Area_Right.DockedPosition = DockedPosition.Right;
            _ExtremeBaseForm_Toolbars_Dock_Area_Right.ForeColor = SystemColors.ControlText;
            _ExtremeBaseForm_Toolbars_Dock_Area_Right.InitialResizeAreaExtent = 8;
            _ExtremeBaseForm_Toolbars_Dock_Area_Right.Location = new Point(405, 32);
            _ExtremeBaseForm_Toolbars_Dock_Area_Right.Name = "_ExtremeBaseForm_Toolbars_Dock_Area_Right";
            _ExtremeBaseForm_Toolbars_Dock_Area_Right.Size = new Size(8, 797);
            _ExtremeBaseForm_Toolbars_Dock_Area_Right.ToolbarsManager = ultraToolbarsManager1;
            //
            // _ExtremeBaseForm_Toolbars_Dock_Area_Top
            //
            _ExtremeBaseForm_Toolbars_Dock_Area_Top.AccessibleRole = AccessibleRole.Grouping;
            _ExtremeBaseForm_Toolbars_Dock_Area_Top.BackColor = Color.FromArgb(191, 219, 255);
            _ExtremeBaseForm_Toolbars_Dock_Area_Top.DockedPosition = DockedPosition.Top;
            _ExtremeBaseForm_Toolbars_Dock_Area_Top.ForeColor = SystemColors.ControlText;
            _ExtremeBaseForm_Toolbars_Dock_Area_Top.Location = new Point(0, 0);
            _ExtremeBaseForm_Toolbars_Dock_Area_Top.Name = "_ExtremeBaseForm_Toolbars_Dock_Area_Top";
            _ExtremeBaseForm_Toolbars_Dock_Area_Top.Size = new Size(413, 32);
            _ExtremeBaseForm_Toolbars_Dock_Area_Top.ToolbarsManager = ultraToolbarsManager1;
            //
            // _ExtremeBaseForm_Toolbars_Dock_Area_Bottom
            //
            _ExtremeBaseForm_Toolbars_Dock_Area_Bottom.AccessibleRole = AccessibleRole.Grouping;
            _ExtremeBaseForm_Toolbars_Dock_Area_Bottom.BackColor = Color.FromArgb(191, 219, 255);
            _ExtremeBaseForm_Toolbars_Dock_Area_Bottom.DockedPosition = DockedPosition.Bottom;
            _ExtremeBaseForm_Toolbars_Dock_Area_Bottom.ForeColor = SystemColors.ControlText;
            _ExtremeBaseForm_Toolbars_Dock_Area_Bottom.InitialResizeAreaExtent = 8;
            _ExtremeBaseForm_Toolbars_Dock_Area_Bottom.Location = new Point(0, 829);
            _ExtremeBaseForm_Toolbars_Dock_Area_Bottom.Name = "_ExtremeBaseForm_Toolbars_Dock_Area_Bottom";
            _ExtremeBaseForm_Toolbars_Dock_Area_Bottom.Size = new Size(413, 8);
            _ExtremeBaseForm_Toolbars_Dock_Area_Bottom.ToolbarsManager = ultraToolbarsManager1;
            //
            // ConnectionForm
            //
            AcceptButton = btnConnect;
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.BackColor = Color.FromArgb(60, 60, 60);
            ClientSize = new Size(413, 837);
            Controls.Add(ExtremeBaseForm_Fill_Panel);
            Controls.Add(_ExtremeBaseForm_Toolbars_Dock_Area_Left);
            Controls.Add(_ExtremeBaseForm_Toolbars_Dock_Area_Right);
            Controls.Add(_ExtremeBaseForm_Toolbars_Dock_Area_Bottom);
            Controls.Add(_ExtremeBaseForm_Toolbars_Dock_Area_Top);
            this.DoubleBuffered = true;
            FormBorderStyle = FormBorderStyle.FixedSingle;
            Icon = (Icon)resources.GetObject("$this.Icon");
            Margin = new Padding(6);
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "ConnectionForm";
            SizeGripStyle = SizeGripStyle.Hide;
            StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Client Connection";
            FormClosing += ConnectionForm_FormClosing;
            Load += ConnectionForm_Load;
            VisibleChanged += ConnectionForm_VisibleChanged;
            MouseClick += ConnectionForm_MouseClick;
            ((ISupportInitialize)ultraExpandableAditionalSettingsGroup).EndInit();
            ultraExpandableAditionalSettingsGroup.ResumeLayout(false);
            ultraExpandableGroupBoxPanel1.ResumeLayout(false);
            ultraExpandableGroupBoxPanel1.PerformLayout();
            ((ISupportInitialize)textDiagnostics).EndInit();
            ((ISupportInitialize)txtQuotesServer).EndInit();
            ((ISupportInitialize)textConnectionStatus).EndInit();
            ((ISupportInitialize)ultraToolbarsManager1).EndInit();
            ExtremeBaseForm_Fill_Panel.ResumeLayout(false);
            panelTop.ClientArea.ResumeLayout(false);
            panelTop.ClientArea.PerformLayout();
            panelTop.ResumeLayout(false);
            ((ISupportInitialize)utextPassword).EndInit();
            ((ISupportInitialize)utextUserName).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }

        /// <summary>
        /// Always returns null, so base-class code that reads ToolbarsManager gets no manager from
        /// this form.
        /// </summary>
        public override UltraToolbarsManager ToolbarsManager
        {
            get { return null!; }
        }

        /// <summary>
        /// Each text lookup passes the current or built-in text as the fallback, so a missing key
        /// leaves the caption unchanged. The Connect and Disconnect captions reach btnConnect on
        /// the next timer tick. Failures are logged.
        /// </summary>
        public void LoadResourceData()
        {
            try
            {
                ultraExpandableAditionalSettingsGroup.Text = LanguageManager.GetString("ClientConnection_AdditionalSettings", ultraExpandableAditionalSettingsGroup.Text);
                btnCancel.Text = LanguageManager.GetString("ClientConnection_Cancel", btnCancel.Text);
                _connectText = LanguageManager.GetString("ClientConnection_Connect", "CONNECT");
                _disconnectText = LanguageManager.GetString("ClientConnection_Disconnect", "DISCONNECT");
                if (btnConnect.Enabled)
                {
                    textConnectionStatus.Text = LanguageManager.GetString("ClientConnection_Disconnect", textConnectionStatus.Text);
                }
                else
                {
                    textConnectionStatus.Text = LanguageManager.GetString("ClientConnection_Connect", textConnectionStatus.Text);
                }
            }
            catch (Exception ex)
            {
                Logging.LogException(ex, "Unable to load language resource data - Connectionform. \nError: " + ex.Message + "Error");
            }
        }
    }
}
