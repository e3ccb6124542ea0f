/*
 * Runs the desktop service process. It installs interim error handlers, enforces a single
 * instance, opens the application log and builds the Autofac container. It then starts the
 * remoting server, the JSON-RPC host and background downloads, and blocks in the message loop
 * until it ends. The order matters: the interim handlers cover failures until the container
 * exists, and the single-instance check runs before any log or container is created, so an early
 * exit leaves nothing to clean up.
 */
using System;
using System.Reflection;
using System.Runtime.Remoting;
using System.Threading.Tasks;
using System.Windows.Forms;
using Autofac;
using Zaldaren.Configuration;
using Zaldaren.Configuration.Subscriptions;
using Zaldaren.Diagnostics;
using Zaldaren.ErrorReporting;
using Zaldaren.ThreeSixty.Common.Service;
using Zaldaren.ThreeSixty.Core;
using Zaldaren.ThreeSixty.Remoting.Model;
using Zaldaren.ThreeSixty.Remoting.Model.Json;
using Zaldaren.ThreeSixty.Remoting.Server;
using Zaldaren.ThreeSixty.Remoting.Server.Json;
using Serilog;

namespace Zaldaren.ThreeSixty.Service
{
    internal static class Program
    {
        [STAThread]
        internal static void Main(string[] args)
        {
            // CatchException sends unhandled UI-thread exceptions to Application.ThreadException
            // handlers; WinForms requires this before any window is created.
            Application.SetUnhandledExceptionMode(UnhandledExceptionMode.CatchException);
            InterimErrorReporter.AttachHandlers(Loggers.ThreeSixtyDesktopService, out var uexception, out var tException);
            AssemblyEx.SetEntryAssembly(Assembly.GetExecutingAssembly());
            var desktopServiceConfiguration = new DesktopServiceConfiguration(true);
            var subscriptionChannelInformation = new SubscriptionChannelInformation(new BuildConfigurationWrapper());
            var desktopServiceWaitHandleFactory = new DesktopServiceWaitHandleFactory(desktopServiceConfiguration, subscriptionChannelInformation);
            using (var singleInstance = new SingleInstance(desktopServiceWaitHandleFactory))
            {
                //If there is another instance of the service running we should bring it to the foreground
                singleInstance.Activate(args);

                // A nonzero exit code after Activate ends the process here, before the log and
                // container exist.
                if (Environment.ExitCode != 0)
                {
                    Environment.Exit(Environment.ExitCode);
                }

                ILogsDirectory logsDirectory = new LogsDirectory();
                using (new ApplicationLog("DesktopService", logsDirectory))
                {
                    var containerFactory = new Internal.ContainerFactory(desktopServiceConfiguration, logsDirectory);
                    using (var container = containerFactory.Create())
                    {
                        // The interim handlers stay attached through container creation, so
                        // failures inside Create are still caught by them.
                        InterimErrorReporter.RemoveHandlers(uexception, tException);
                        var logger = container.Resolve<ILogger>();
                        logger.Information("Application Startup {Name} v{Version}", AssemblyEx.GetEntryAssembly().GetName().Name, AssemblyEx.GetEntryAssembly().GetName().Version);
                        logger.Information("Application Channel {ToUpperInvariant}", subscriptionChannelInformation.RawChannelId.ToUpperInvariant());
                        logger.Information("Zaldaren.ThreeSixty.Service started");
                        try
                        {
                            var remotingConfiguration = new DefaultRemotingConfiguration();
                            // The using block disposes the remoting server once the message loop
                            // returns.
                            using (var remotingServer = container.Resolve<RemotingServer>())
                            {
                                // Resolved only so the window gets constructed; the returned
                                // instance is not kept here.
                                container.Resolve<IDesktopServiceWindow>();
                                var productBackgroundDownloader = container.Resolve<IProductBackgroundDownloader>();
                                // Scheduling runs on the thread pool and is not awaited, so it
                                // never delays the message loop.
                                Task.Run(() =>
                                {
                                    logger.Information("IProductBackgroundDownloader..ScheduleBackgroundDownloads: Checking background downloads on service startup.");
                                    productBackgroundDownloader.ScheduleBackgroundDownloads();
                                }).Forget();
                                Task.Run(container.Resolve<RpcServerHost>().StartAsync).Forget();

                                // With no form, Run blocks until the application loop is exited
                                // elsewhere; only then does the log line and disposal run.
                                Application.Run();
                                logger.Information("Zaldaren.ThreeSixty.Service cleanly exited");
                            }
                        }
                        // The container wraps what the remoting server's constructor throws.
                        catch (Exception ex) when (ex.GetBaseException() is RemotingException)
                        {
                            // Logged and rethrown, so the process still fails with the remoting
                            // error.
                            logger.Information(ex, "Remoting exception while starting Desktop Service");
                            throw;
                        }
                        catch (Exception ex) when (ex.GetBaseException() is ServiceException)
                        {
                            // This exception is logged and swallowed, so Main returns normally and
                            // the usings dispose the container, log and single-instance handle.
                            logger.Information("Zaldaren.ThreeSixty.Remoting.Server is already running");
                        }
                    }
                }
            }
        }
    }
}
