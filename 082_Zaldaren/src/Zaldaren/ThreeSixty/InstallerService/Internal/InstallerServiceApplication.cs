/*
 * Implements the installer service's application-level operations. Installs, the thumbprint and
 * certificate validation are delegated to the JSON-RPC service. It also deletes machine log files,
 * reports process diagnostics and handles exit requests. Execute starts the same call as
 * ExecuteAsync and discards the returned task.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Security.Principal;
using System.Threading.Tasks;
using Zaldaren.Diagnostics;
using Zaldaren.Doubles.IO;
using Zaldaren.IO;
using Zaldaren.Model;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.ThreeSixty.Model.InstallerService;
using Serilog;
using SerilogTracing;
using System.Windows.Forms;
using ILogger = Serilog.ILogger;

namespace Zaldaren.ThreeSixty.InstallerService.Internal;
// ReSharper disable once InconsistentNaming
internal class InstallerServiceApplication : IInstallerServiceApplication
{
   private static ILogger? logger;
   private readonly IFileSystem fileSystem;
   private readonly ILogsDirectory logsDirectory;
   private readonly IJsonRpcService service;
   private static ILogger Logger => logger ??= Log.ForContext<InstallerServiceApplication>();

   public InstallerServiceApplication(IFileSystem fileSystem, ILogsDirectory logsDirectory, IJsonRpcService service)
   {
      this.fileSystem = fileSystem;
      this.logsDirectory = logsDirectory;
      this.service = service;
   }
   public Task<bool> DeleteLogsAsync()
   {
      // Deletes only *.log files in the machine-wide logs path; the bool comes straight from
      // IFileSystem.DeleteFiles.
      return Task.FromResult(fileSystem.DeleteFiles(logsDirectory.MachinePath, "*.log"));
   }

   public void Execute(string filePath, uint desktopSessionId, ProductFamily family, ProductChannel channel, ProductInstallOperation operation, ProductInstallMode mode, Architecture platformArchitecture, IProgress<int> progress, string installLocation = "")
   {
      // Forget drops both completion and the uint result, so callers that need either must use
      // ExecuteAsync.
      ExecuteAsync(filePath, desktopSessionId, family, channel, operation, mode, platformArchitecture, progress, installLocation).Forget();
   }

   public Task<uint> ExecuteAsync(string filePath, uint desktopSessionId, ProductFamily family, ProductChannel channel, ProductInstallOperation operation, ProductInstallMode mode, Architecture platformArchitecture, IProgress<int> progress, string installLocation = "")
   {
      return service.ExecuteAsync(filePath, desktopSessionId, family, channel, operation, mode, platformArchitecture, progress, installLocation);
   }

   public Task ExitAsync()
   {
      using (Logger.StartActivity("ExitAsync"))
      {
         // Under SYSTEM the request is only logged and the process keeps running; otherwise
         // Application.Exit makes Application.Run in Program return, which leads to shutdown.
         if (LocalSystem.Instance.IsSystem())
         {
            Logger.Information("Ignored because process is running under SYSTEM account");
         }
         else
         {
            Application.Exit();
         }

         return Task.CompletedTask;
      }
   }

   public Task<InstallerServiceDiagnosticInformation> GetDiagnosticInformationAsync()
   {
      // Identity and process objects are disposed once their name and id are copied into the
      // result.
      using (WindowsIdentity windowsIdentity = WindowsIdentity.GetCurrent())
      {
         using (Process process = Process.GetCurrentProcess())
         {
            InstallerServiceDiagnosticInformation result = new()
            {
               Data = { { "RunningAs", windowsIdentity.Name } },
               ProcessId = process.Id
            };

            return Task.FromResult(result);
         }
      }
   }

   public Task<string> GetThumbprintAsync()
   {
      return Task.FromResult(service.GetThumbprint());
   }

   /// <summary>
   /// Not an async method, so an exception from SetValidCertificates is thrown directly to the
   /// caller rather than stored in the returned task.
   /// </summary>
   public Task SetValidCertificatesAsync(string signedJson)
   {
      service.SetValidCertificates(signedJson);
      return Task.CompletedTask;
   }
}
