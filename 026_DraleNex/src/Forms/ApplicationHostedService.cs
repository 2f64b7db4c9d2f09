/*
 * Hosts a Windows Forms main form inside a generic-host service and ties the host's lifetime to
 * that form. Start wires the handlers and then blocks in the form's message loop. Closing the form
 * stops and disposes the host, and stopping unhooks the handlers and disposes the form.
 */
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Threading;
using Microsoft.Extensions.Hosting;
using caltaVan;
using caltaVan.Core;
using caltaVan.DataManager;
using DraleNex.UI.Main;

namespace DraleNex.Forms
{
    public class ApplicationHostedService : IHostedService
    {
        private readonly IHost _host;
        private readonly WpfApp _wpfApp;
        private readonly MainForm _form;

        public ApplicationHostedService(IHost host, WpfApp wpfApp, MainForm form)
        {
            _host = host;
            _wpfApp = wpfApp;
            _form = form;
        }

        private void FormOnFormClosed(object sender, FormClosedEventArgs e)
        {
            // Disposal is chained after the stop task, so it runs only once stopping has finished,
            // whether or not it faulted.
            _host.StopAsync().ContinueWith(_ => { _host.Dispose(); });
        }

        public Task StartAsync(CancellationToken cancellationToken)
        {
            // Handlers are attached before Run because Run blocks until the form closes, so
            // nothing after it executes while the UI is up.
            _form.FormClosed += FormOnFormClosed;
            DataManager.Delegate_LoadLangResouce += _form.LoadResourceData;
            _wpfApp.DispatcherUnhandledException += WpfAppOnDispatcherUnhandledException;
            
            try
            {
                System.Windows.Forms.Application.Run(_form);
            }
            catch (System.Exception ex)
            {
                ApplicationUtils.HandleExceptionAndSaveToFile(ex, false, nameof(StartAsync));
            }
            
            return Task.CompletedTask;
        }

        private void WpfAppOnDispatcherUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
        {
            // Marking the exception handled keeps the WPF dispatcher running instead of ending the
            // application; the exception is only logged.
            e.Handled = true;

            if (e.Exception != null)
            {
                ApplicationUtils.HandleExceptionAndSaveToFile(e.Exception, false, nameof(WpfAppOnDispatcherUnhandledException));
            }
        }

        public Task StopAsync(CancellationToken cancellationToken)
        {
            _form.FormClosed -= FormOnFormClosed;
            DataManager.Delegate_LoadLangResouce -= _form.LoadResourceData;
            _form.Dispose();
            return Task.CompletedTask;
        }
    }
}
