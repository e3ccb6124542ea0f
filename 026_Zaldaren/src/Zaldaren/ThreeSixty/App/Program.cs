/*
 * Entry point of the desktop app. It attaches interim crash handlers, prepares the WPF and Windows
 * Forms runtimes, takes a single-instance handle and builds the container. It then either hands
 * its arguments to an already running instance, or starts the tray icon, updates and launcher and
 * pumps messages until shutdown. The nested usings dispose the container, then the log, then the
 * single-instance handle.
 */
using Zaldaren.Configuration;
using Zaldaren.Configuration.Subscriptions;
using Zaldaren.Diagnostics;
using Zaldaren.ErrorReporting;
using Zaldaren.IO;
using Zaldaren.Runtime.InteropServices;
using Zaldaren.ThreeSixty.App.ViewModel;
using Zaldaren.ThreeSixty.Design.Deployment;
using Zaldaren.ThreeSixty.Facade;
using Zaldaren.ThreeSixty.InstallerService;
using Zaldaren.ThreeSixty.Model;
using Autofac;
using Microsoft.VisualStudio.Threading;
using Serilog;
using System;
using System.Configuration;
using System.Drawing;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using Resources = Zaldaren.ThreeSixty.Design.Properties.Resources;

namespace Zaldaren.ThreeSixty.App
{
    internal static class Program
    {
        [STAThread]
        internal static void Main(string[] args)
        {
            // Catching exceptions on the UI thread routes them to the thread-exception handler
            // attached next.
            System.Windows.Forms.Application.SetUnhandledExceptionMode(System.Windows.Forms.UnhandledExceptionMode.CatchException);
            InterimErrorReporter.AttachHandlers(Loggers.ThreeSixtyDesktopApplication, out var unhandledExceptionHandler, out var threadExceptionHandler);
            System.Windows.Forms.Application.EnableVisualStyles();
            System.Windows.Forms.Application.SetCompatibleTextRenderingDefault(false);
            // Explicit shutdown keeps the WPF application alive when its windows close, while the
            // process runs on the Windows Forms message loop below.
            var application = new System.Windows.Application { ShutdownMode = System.Windows.ShutdownMode.OnExplicitShutdown };
            AssemblyEx.SetEntryAssembly(Assembly.GetExecutingAssembly());
            using (var singleInstance = new SingleInstance(new WaitHandleFactory("C9223166B4FA491298D29A4FCED52564", "3A4C619AF1A06F6FC6DF99E7A27E8046")))
            {
                var logsDirectory = new LogsDirectory();
                Exception exception = null;
                try
                {
                    // Opening the per-user configuration validates it. A corrupt file is deleted
                    // so a later start can recreate it, and the exception is kept until the error
                    // reporter exists to send it.
                    ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.PerUserRoamingAndLocal);
                }
                catch (ConfigurationErrorsException e)
                {
                    FileHelper.TryDelete(e.Filename);
                    exception = e;
                }
                using (new ApplicationLog("DesktopApplication", logsDirectory))
                {
                    using (var lifetimeScope = new ContainerFactory(singleInstance, new ViewModel.CommandLineArguments(args), logsDirectory).Create())
                    {
                        var logger = lifetimeScope.Resolve<ILogger>();
                        var subscriptionChannelInformation = lifetimeScope.Resolve<ISubscriptionChannelInformation>();
                        logger.Information("Application Startup {Name} v{Version}", AssemblyEx.GetEntryAssembly().GetName().Name, AssemblyEx.GetEntryAssembly().GetName().Version);
                        logger.Information("Application Channel {ToUpperInvariant}", subscriptionChannelInformation.RawChannelId.ToUpperInvariant());
                        var errorReporter = lifetimeScope.Resolve<Zaldaren.Model.IErrorReporter>();
                        logger.Debug("OIDC callback args {Args}", String.Join(", ", args));
                        // The arguments, such as a sign-in callback, are sent over the named pipe
                        // without awaiting. A second instance then runs an empty message loop
                        // instead of continuing start-up.
                        singleInstance.StartNamedPipeConnectionAsync(args).Forget();
                        if (singleInstance.IsAlreadyRunning)
                        {
                            //App has already launched instance
                            System.Windows.Forms.Application.Run(new System.Windows.Forms.ApplicationContext());
                            return;
                        }
                        // From here this is the primary instance, so the interim handlers are
                        // removed and errors go through the container's reporter.
                        InterimErrorReporter.RemoveHandlers(unhandledExceptionHandler, threadExceptionHandler);
                        // A failed initialisation ends the process with exit code 1 before any
                        // tray icon or window exists.
                        if (!Factory.Initialize(errorReporter))
                            Environment.Exit(1);
                        if (exception != null)
                            errorReporter.SendSilentlyAsync(exception).Forget();
                        // The icon size is the larger of the small-icon width and height, e.g. 20
                        // and 16 give 20, so the square icon covers both.
                        var scaledSysSmallIconSize = Math.Max(user32.GetSystemMetrics(SystemMetric.SM_CXSMICON), user32.GetSystemMetrics(SystemMetric.SM_CYSMICON));
                        _ = lifetimeScope.Resolve<Doubles.Windows.Forms.INotifyIcon>(new TypedParameter(typeof(string), Wpf.Properties.Resources.Landara), new TypedParameter(typeof(Icon), new Icon(Design.Properties.Resources.NotificationIcon, scaledSysSmallIconSize, scaledSysSmallIconSize)));

                        var products = lifetimeScope.Resolve<IProducts>();
                        products.CancelAllForegroundDownloads();

                        var _closeWindow = new CloseWindow();
                        var automaticUpdatesSetting = lifetimeScope.Resolve<IAutomaticUpdatesSetting>();
                        // When updates are off at start, neither the start-up update nor the retry
                        // loop is created, so enabling the setting later waits until the next
                        // start.
                        if (automaticUpdatesSetting.IsAutomaticUpdatesEnabled)
                        {
                            var automaticUpdate = lifetimeScope.Resolve<IAutomaticUpdate>();
                            // The first update runs synchronously at start, as the start's update
                            // (the app's own update only).
                            lifetimeScope.Resolve<JoinableTaskFactory>().Run(() => automaticUpdate.TryUpdateAsync(onStartup: true));

                            // The loop is never awaited and never exits on its own; its first
                            // retry comes 15 minutes after start.
                            Task.Run(async () =>
                            {
                                // Retry applying the update every 15 minutes.
                                while (true)
                                {
                                    await Task.Delay(TimeSpan.FromMinutes(15)).ConfigureAwait(false);
                                    // Re-check the user setting in case it changed during it.
                                    if (automaticUpdatesSetting.IsAutomaticUpdatesEnabled)
                                        await automaticUpdate.TryUpdateAsync(onStartup: false).ConfigureAwait(false);
                                }
                            }).Forget();
                        }
                        _ = lifetimeScope.Resolve<Wpf.INotificationArea>();
                        lifetimeScope.Resolve<Wpf.ILauncher>().Launch();

                        lifetimeScope.Resolve<IPeekLifetimeManager>().Start();
                        // This loop blocks until the application exits, keeping the container and
                        // log alive throughout.
                        System.Windows.Forms.Application.Run(new System.Windows.Forms.ApplicationContext());
                    }
                }
            }
        }
    }
}
