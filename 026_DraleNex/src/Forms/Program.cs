/*
 * Starts the desktop client. Main sets WinForms defaults, creates a WPF application whose
 * dispatcher exceptions are saved to a file and then marked handled, and passes RunMainProcess to
 * a single-instance guard. RunMainProcess configures the environment and logging and builds a
 * generic host. The host's container holds the dispatcher, its synchronization context and Rx
 * scheduler, the splash screen and the main form. It then publishes the provider globally, sets up
 * the streaming media library and starts the host. Startup exceptions are saved to a file rather
 * than rethrown.
 */
namespace DraleNex.Forms {
    using BaseUtils;
    using Extensions;
    using global::Streaming;
    using Infragistics.Win;
    using Microsoft.Extensions.DependencyInjection;
    using Microsoft.Extensions.Hosting;
    using MktDataProtocol.LegacyQuotesProtocol;
    using caltaVan;
    using caltaVan.Core;
    using caltaVan.Core.Utils;
    using caltaVan.Extensions;
    using caltaVan.UI.Main;
    using caltaVan.UI.SplashScreen;
    using CybeVio.Configuration;
    using Streaming;
    using System;
    using System.Diagnostics;
    using System.Drawing;
    using System.IO;
    using System.Reactive.Concurrency;
    using System.Reflection;
    using System.Threading;
    using System.Windows.Forms;
    using System.Windows.Threading;
    using RalvoLio.DataClient;
    using RalvoLio.DataClient.Extensions;
    using RalvoLio.DataClient.Interfaces;
    using RalvoLio.DataClient.Subscriptions;
    using RalvoLio.Logging;
    using UI.Main;
    using VAST.Common;
    using VAST.Media;

    static class Program
    {
        /// <summary>
        /// The same name is passed to ConfigureEnvironment and to ApplicationUtils.Initialize.
        /// </summary>
        private const String PlatformName = "RalvoLio";
        /// <summary>
        /// Created in Main before the host exists and later registered as a singleton, so the
        /// container that owns it disposes it.
        /// </summary>
        private static WpfApp _wpfApp;
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.SetHighDpiMode(HighDpiMode.DpiUnaware);
            Application.SetDefaultFont(new Font("Microsoft Sans Serif", 8.25f));
            Application.SetUnhandledExceptionMode(UnhandledExceptionMode.CatchException);
            _wpfApp = new WpfApp();
            _wpfApp.DispatcherUnhandledException += (s, e) =>
            {
                ApplicationUtils.HandleExceptionAndSaveToFile(e.Exception, context: nameof(Main));
                // Marking the exception handled keeps the dispatcher running after the error has
                // been saved.
                e.Handled = true;
            };

            // RunMainProcess is handed over as a callback, so the protector decides whether it
            // runs; the using disposes the protector when Main returns.
            using var applicationProtector = new SingleApplicationProtector(RunMainProcess);
            applicationProtector.Protect();
        }

        private static void RunMainProcess()
        {
            try
            {
                // NOTE: do NOT remove this line below

                SetupLoggingAndEnv.ConfigureEnvironment(PlatformName);
                // The date is read between the two ConfigureEnvironment calls and logged only
                // after logging is initialised.
                var logDate = PerfLogHelper.PerfLogDate;

                // NOTE: do NOT remove this line below as well
                SetupLoggingAndEnv.ConfigureEnvironment(PlatformName);
                PerfLogHelper.InitLoggingConfiguration(true, Global.DeployEnvironment);
                "DalmeTix".LogInfo(nameof(RunMainProcess), $"Application stared with environment - {Global.DeployEnvironment}, PerfLogDate: {logDate}");
                // The charts' display defaults for this runtime type, before any chart is made.
                ConfigureEnvironments.Configure();

                // Created before the host so that one instance is registered, injected into
                // MainForm and can be hidden below.
                var splashScreen = new SplashScreenForm();
                var host = new HostBuilder()
                    .ConfigureServices(services =>
                    {
                        ConfigureServices(services);

                        var dispatcher = _wpfApp.Dispatcher;
                        // The wrapper is initialised here, before any resolve can reach the lazy
                        // Instance factory registered below.
                        DispatcherWrapper.Initialize(dispatcher);

                        var syncContext = new DispatcherSynchronizationContext(dispatcher);
                        // Rx work observed on this scheduler is posted through the dispatcher's
                        // context onto the WPF dispatcher thread.
                        var syncContextScheduler = new SynchronizationContextScheduler(syncContext);

                        services.AddSingleton(_wpfApp); // This is to establish order in which things get disposed
                        services.AddSingleton(dispatcher);
                        services.AddSingleton(_ => DispatcherWrapper.Instance);
                        services.AddSingleton(syncContext);
                        services.AddSingleton(syncContextScheduler);
                        services.AddSingleton(_ => splashScreen);
                        // The form is built on first resolve, taking the registered splash screen
                        // and a version tag that defaults to an empty string when it is not
                        // configured.
                        services.AddSingleton(s => new MainForm(s.GetRequiredService<SplashScreenForm>())
                                                       .AddVersionTag(ConfigUtils.GetConfigString(nameof(Constants.VersionTag), string.Empty)));
                        services.AddLink<BaseMain, MainForm>();
                        services.AddHostedService<ApplicationHostedService>();
                    })
                    .Build();

                // Assigned before the remaining setup, so anything that runs after this point
                // resolves from the built container.
                ServicesProvider.Services = host.Services;
                ApplicationUtils.Initialize(PlatformName);

                ConfigureVAST();

                Trace.WriteLine($"{SystemUtils.CPUName} - {SystemUtils.NumberOfEnabledCore}/{SystemUtils.NumberOfLogicalProcessors}");
                if (ApplicationUtils.IsDeveloper)
                    splashScreen.Hide();

                // The returned task is not awaited, so the catch below covers only exceptions
                // thrown synchronously while startup begins.
                host.StartAsync(CancellationToken.None);
            }
            catch (Exception exception)
            {
                ApplicationUtils.HandleExceptionAndSaveToFile(exception, context: nameof(RunMainProcess));
            }
        }

        /* VAST START */
        private static void ConfigureVAST()
        {
            // Configure VAST LOG
            Log.LogLevel = Log.Level.Trace;
            // 100 << 20 is 104,857,600 bytes (100 MiB) per file, with up to 20 rotated files kept.
            Log.MaxLogFileSize = 100 << 20;
            Log.RotationHistorySize = 20;

            // Set as streaminglog.txt
            Log.LogFileName = GetVASTLogFileName();

            var ratio = 1.0f;
            MediaGlobal.Initialize(ratio, new PacketBufferAllocatorParameters {
                UsePlatformSpecificAllocation = true });

            // Other initialization
            NtpTime.Sync();
        }

        private static String GetVASTLogFileName()
        {
            // The streaming log goes next to the last written application log, for example
            // logs/app.log gives logs/streaminglog.txt, and falls back to the temp folder when the
            // directory is null.
            return Path.Combine(Path.GetDirectoryName(BaseUtils.Logging.LoggingIntf.LastWrittenFileName()) ?? Path.GetTempPath(), "streaminglog.txt");
        }
        /* VAST END */

        private static void ConfigureServices(IServiceCollection services)
        {
            services.ConfigureDataClientServices(SubscriptionManagerFactory)
                    .ConfigureTraderCommon()
                    .AddSingleton<caltaVan.ViewModels.Ribbon.IRibbonPopupContentFactory, UI.Squawk.SquawkPopupContentFactory>();
        }

        private static SubscriptionManager SubscriptionManagerFactory(IServiceProvider services)
        {
            var version = Assembly.GetEntryAssembly()?.GetName().Version?.ToString() ?? string.Empty;
            return new SubscriptionManager("DalmeTix", version);
        }
    }
}
