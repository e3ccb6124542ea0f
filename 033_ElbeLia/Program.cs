using System;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Autofac;
using Microsoft.Extensions.Logging;
using Zaldaren;
using Zaldaren.Configuration;
using Zaldaren.Diagnostics;
using Zaldaren.ErrorReporting;
using Zaldaren.Windows.Forms;
using ElbeLia.Forms;
using ElbeLia.Internal.Moniker;
using ElbeLia.Runtime.Remoting;

namespace ElbeLia
{
    internal static class Program
    {
        /// <summary>
        /// The authoring program's start: the start-up error handlers, the log, the container with
        /// the main window's type (it shows the splash), the command-line operation when one is
        /// asked for (its exit code ends the process), crash detection and the watchdog, the host
        /// (resources, commands, rules), then the main window, which checks the licence first.
        /// </summary>
        [STAThread]
        internal static int Main(string[] args)
        {
            Application.SetUnhandledExceptionMode(UnhandledExceptionMode.CatchException);
            InterimErrorReporter.AttachHandlers(Loggers.ErrorReporting, out var unhandledExceptionHandler, out var threadExceptionHandler);
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            AssemblyEx.SetEntryAssembly(Assembly.GetExecutingAssembly());

            ILogsDirectory logsDirectory = new LogsDirectory();
            using (new ApplicationLog("Storyline", logsDirectory))
            try
            {
                using (var container = new ContainerFactory(logsDirectory, typeof(exMainForm)).Create())
                {
                    InterimErrorReporter.RemoveHandlers(unhandledExceptionHandler, threadExceptionHandler);

                    var commandLine = container.Resolve<ICommandLineParser>();
                    if (commandLine.ShouldCommandLineImport)
                    {
                        return (int)container.Resolve<CommandLineImport>().Execute();
                    }

                    if (commandLine.ShouldCommandLineActivate)
                    {
                        return (int)container.Resolve<CommandLineActivate>().Execute();
                    }

                    if (commandLine.ShouldCommandLineDeactivate)
                    {
                        return (int)container.Resolve<CommandLineDeactivate>().Execute();
                    }

                    if (commandLine.ShouldCommandLineRegister || commandLine.ShouldCommandLineUnregister)
                    {
                        return Automation.RegisterAssembly(commandLine.ShouldCommandLineRegister) ? 0 : 1;
                    }

                    ZaldarenApplication.ToolTipProvider = new DefaultToolTipProvider();

                    using (var crashDetection = container.Resolve<CrashDetection>())
                    using (container.Resolve<WatchdogOrchestrator>())
                    {
                        crashDetection.TryDetect();
                        container.Resolve<Internal.LowDiskSpaceStartupWarning>().WarnIfLow();

                        if (!Host.Load())
                        {
                            return 1;
                        }

                        // A storyline: link the program was started with: its action runs once the
                        // window has shown; a follow-up runs after that, on the window's thread.
                        var linkAction = container.Resolve<IStorylineLinkDispatcher>().Dispatch(StorylineMonikerRequest.Parse(args));

                        using (commandLine.Automated ? Automation.RegisterForComClients() : null)
                        {
                            RunMainWindow(container, linkAction);
                        }
                    }
                }
            }
            catch (Exception exception) when (LogStartupFailure(exception))
            {
                throw;
            }

            return 0;
        }

        /// <summary>
        /// Writes a failure of the start to the log while the log is still open (the handlers that
        /// report it run after the log is closed); false, so that it goes on to them.
        /// </summary>
        private static bool LogStartupFailure(Exception exception)
        {
            Loggers.ErrorReporting.LogCritical(exception, "Unhandled exception during start-up");
            return false;
        }

        /// <summary>
        /// Shows the main window until it closes, running the storyline: link action once it has
        /// shown. Kept out of Main: the window's type holds WPF controls, which a runtime without
        /// WPF cannot load, and Main gets that far before it needs them.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void RunMainWindow(ILifetimeScope container, IStorylineLinkAction? linkAction)
        {
            using (var mainForm = container.Resolve<exMainForm>())
            {
                if (linkAction is not null)
                {
                    var followUp = linkAction is IStorylineLinkFollowUpAction followUpAction
                        ? new StorylineLinkFollowUpScheduler(followUpAction, action => mainForm.BeginInvoke(action))
                        : null;
                    mainForm.Shown += (_, _) =>
                    {
                        if (followUp is not null)
                        {
                            followUp.Run();
                            followUp.OnShown();
                        }
                        else
                        {
                            linkAction.Run();
                        }
                    };
                }

                container.Resolve<ISplash>().Hide();
                Application.Run(mainForm);
            }
        }
    }
}
