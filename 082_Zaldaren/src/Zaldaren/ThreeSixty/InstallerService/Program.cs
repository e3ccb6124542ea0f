/*
 * Entry point that runs the installer service as a single-instance background process driven by a
 * Windows Forms message loop. It reads one optional flag, claims a first-instance wait handle and
 * opens the application log. It then builds the container and returns early if another background
 * process holds the handle or updates are disabled. Otherwise it creates the bootstrapper and
 * service objects, optionally opens WCF hosts, starts the JSON-RPC host, and blocks in
 * Application.Run. When the loop ends it cancels the JSON-RPC host and awaits it before the
 * container and log are disposed.
 */
using System;
using System.IO;
using System.IO.Pipes;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Security;
using System.Security.AccessControl;
using System.Security.Principal;
using System.ServiceModel;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Zaldaren.Configuration;
using Zaldaren.Configuration.Subscriptions;
using Zaldaren.Diagnostics;
using Zaldaren.Doubles.IO;
using Zaldaren.Doubles.Threading;
using Zaldaren.ErrorReporting;
using Zaldaren.IO;
using Zaldaren.ThreeSixty.InstallerService.Internal;
using Zaldaren.ThreeSixty.Model.InstallerService;
using Zaldaren.Utility;
using Autofac;
using Serilog;
using SerilogTracing;

namespace Zaldaren.ThreeSixty.InstallerService;

internal static class Program
{
   [STAThread]
   internal static async Task Main(string[] args)
   {
      ILogger contextLogger = Log.ForContext(typeof(Program));
      // ThrowException mode routes UI-thread exceptions to the unhandled-exception handlers
      // attached next instead of a Windows Forms error dialog.
      Application.SetUnhandledExceptionMode(UnhandledExceptionMode.ThrowException);
      InterimErrorReporter.AttachHandlers(contextLogger.ForContext(typeof(InterimErrorReporter)), out UnhandledExceptionEventHandler? appDomainHandler, out ThreadExceptionEventHandler? applicationHandler);
      AssemblyEx.SetEntryAssembly(Assembly.GetExecutingAssembly());

      // Only a single argument exactly equal to "--IsBundledWithStoryline" sets the flag; no
      // arguments or any other arguments leave it false, and the configuration receives its
      // negation.
      bool isBundledWithStoryline = args.Length == 1 && args[0].Equals("--IsBundledWithStoryline");
      InstallerServiceConfiguration installerServiceConfiguration = new(!isBundledWithStoryline);
      SubscriptionChannelInformation subscriptionChannelInformation = new(new BuildConfigurationWrapper());
      InstallerServiceWaitHandleFactory installerServiceWaitHandleFactory = new(installerServiceConfiguration, subscriptionChannelInformation);
      using IWaitHandle firstInstanceWaitHandle = installerServiceWaitHandleFactory.CreateFirstInstance(out bool isFirstInstance);

      // Environment.Exit ends the process at once, without running the pending using disposals.
      if (!isFirstInstance)
      {
         // If not the first instance exit the application
         Environment.Exit(1);
      }

      ILogsDirectory logsDirectory = new LogsDirectory();
      string prefix = isBundledWithStoryline
         ? "StorylineInstallerService"
         : "InstallerService";
      using ApplicationLog applicationLog = new(prefix, logsDirectory);
      // Fetched again after ApplicationLog is created, so later messages use the logger in place
      // at that point.
      contextLogger = Log.ForContext(typeof(Program));
      contextLogger.Information("Installer Service process launched");

      // ReSharper disable once ConvertToUsingDeclaration
      await using (ILifetimeScope rootLifetimeScope = new ContainerFactory(logsDirectory, installerServiceConfiguration).Create())
      {
         using IWaitHandle backgroundProcessWaitHandle = installerServiceWaitHandleFactory.Create(out bool isFirstBackgroundProcess);
         // The handlers attached at start are detached on every path past this line, once the
         // container exists.
         InterimErrorReporter.RemoveHandlers(appDomainHandler, applicationHandler);

         if (!isFirstBackgroundProcess)
         {
            contextLogger.Error("Installer Service process failed to create wait handle, exiting");
            return;
         }

         // Resolved from the container, so the value comes from whatever IEnterpriseOverrides the
         // modules register.
         if (rootLifetimeScope.Resolve<IEnterpriseOverrides>().AreUpdatesDisabled)
         {
            contextLogger.Warning("Installer Service process cannot run while updates are disabled, exiting");
            return;
         }

         // Specify hardcoded ProgramData location since this process could run as an invalid user account generating AccessViolationException
         // when trying to read from the user's path of LocalApplicationData to read the Temp subdirectory 
         ProtectedDirectory tempDirectory = new(new DirectoryInfoWrapper(new DirectoryInfo(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Zaldaren", LogsDirectory.AppDataDirectoryName, "Temp"))));
         BootstrapperService bootstrapperService = new();
         Service service = new(bootstrapperService, installerServiceConfiguration, logsDirectory, tempDirectory);
         using WcfServiceHosts? bootstapperServiceHost = installerServiceConfiguration.IsBundledWithThreeSixtyApp
            ? new WcfServiceHosts()
            : null;
         // The WCF bootstrapper host exists only when bundled with the app, and in that case the
         // JSON-RPC host gets no wait handle; otherwise the JSON-RPC host receives the background
         // handle. Exactly one of the two consumers gets it.
         bootstapperServiceHost?.InitializeBootstapperServiceHost(bootstrapperService);

         IWaitHandle? productConnectionWaitHandle = installerServiceConfiguration.IsBundledWithThreeSixtyApp
            ? null
            : backgroundProcessWaitHandle;

         IJsonRpcConnectionHost jsonRpcConnectionHost = rootLifetimeScope.Resolve<IJsonRpcConnectionHost>();
         using CancellationTokenSource isRunningCancellationTokenSource = new();

         Task jsonRpcConnectionTask = jsonRpcConnectionHost.StartAsync(service, productConnectionWaitHandle, isRunningCancellationTokenSource.Token);
         // Catches only a fault that already happened synchronously during start; later faults
         // surface at the await after Application.Run.
         if (jsonRpcConnectionTask.IsFaulted)
         {
            jsonRpcConnectionTask.ForceExceptionsToForeground();
         }

         // Start watching wait handle in the background
         bootstapperServiceHost?.OpenServicesAsync(backgroundProcessWaitHandle).Forget();

         CloseWindow _ = new(); // Initialize the window handler before launching the UI
         contextLogger.Information("Installer Service process running");
         // Blocks on the message loop until Application.Exit is called, for example by ExitAsync
         // in non-SYSTEM runs.
         Application.Run();

         // Cancellation is signalled before the await, so the token handed to StartAsync is
         // already set when the host task is awaited.
         isRunningCancellationTokenSource.Cancel();
         await jsonRpcConnectionTask.ConfigureAwait(false);
      }

      contextLogger.Information("Installer Service process exiting");
   }
}
