using System;
using System.Windows;
using System.Windows.Controls;

namespace caltaVan.UI.LiveChat
{
    public partial class LiveChatView
    {
        /// <summary>
        /// True once the WebView2 has been disposed; navigation is skipped from then on.
        /// </summary>
        private bool _webViewDisposed;

        public LiveChatView()
        {
            InitializeComponent();
            // The host (the shell or the WinForms window) hands the view its view model; the chat
            // opens at the address it holds once that carries the session's token (at the logon
            // when the view opened before it), on the view's thread.
            DataContextChanged += (_, e) =>
            {
                if (e.NewValue is LiveChatViewModel viewModel)
                {
                    viewModel.SignedInChatUrl.Subscribe(url => Dispatcher.BeginInvoke(() => TryNavigateToUri(new Uri(url))));
                }
            };
        }

        /// <summary>
        /// Disposes the WebView2 on the UI thread before the view is removed from its host.
        /// </summary>
        public void DisposeWebViewForHostRemoval()
        {
            // Marks the view disposed even when Dispose throws one of the caught exceptions, so
            // disposal is attempted only once.
            void Core()
            {
                if (_webViewDisposed)
                {
                    return;
                }

                try
                {
                    ChatWebView?.Dispose();
                }
                catch (InvalidCastException)
                {
                }
                catch (System.Runtime.InteropServices.COMException)
                {
                }
                catch (ObjectDisposedException)
                {
                }
                catch (InvalidOperationException)
                {
                }

                _webViewDisposed = true;
            }

            if (_webViewDisposed)
            {
                return;
            }

            // WebView2 must be disposed on the thread that owns it. Send priority runs the dispose
            // ahead of work already queued.
            if (Dispatcher.CheckAccess())
            {
                Core();
                return;
            }

            // If invoking on the dispatcher fails, Core is tried on the calling thread. If that
            // also fails, the view is still marked disposed.
            try
            {
                Dispatcher.Invoke(Core, System.Windows.Threading.DispatcherPriority.Send);
            }
            catch
            {
                try
                {
                    Core();
                }
                catch
                {
                    _webViewDisposed = true;
                }
            }
        }

        /// <summary>
        /// Returns false instead of throwing when the view is already disposed or navigation fails.
        /// </summary>
        public bool TryNavigateToUri(Uri uri)
        {
            if (_webViewDisposed)
            {
                return false;
            }

            try
            {
                // Before the core exists, setting Source holds the navigation until initialization
                // completes.
                if (ChatWebView.CoreWebView2 != null)
                {
                    ChatWebView.CoreWebView2.Navigate(uri.AbsoluteUri);
                }
                else
                {
                    ChatWebView.Source = uri;
                }

                return true;
            }
            catch (InvalidOperationException)
            {
                return false;
            }
            catch (System.Runtime.InteropServices.COMException)
            {
                return false;
            }
            catch
            {
                return false;
            }
        }
    }
}
