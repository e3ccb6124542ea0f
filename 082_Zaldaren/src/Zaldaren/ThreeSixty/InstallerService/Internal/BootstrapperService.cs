/*
 * Relays installer progress to one registered callback; the service behavior makes a single shared
 * instance serve every call. SetInstallationCallback must run before ReportProgress, because the
 * callback is dereferenced without a check. A repeated identical percentage is dropped, so only
 * changes are traced and forwarded.
 */
using System.ServiceModel;
using SerilogTracing;
using ILogger = Serilog.ILogger;

namespace Zaldaren.ThreeSixty.InstallerService.Internal;

[ServiceBehavior(InstanceContextMode = InstanceContextMode.Single)]
// ReSharper disable once InconsistentNaming
internal sealed class BootstrapperService : IBootstrapperService, global::IBootstrapperService
{
   private static ILogger? logger;
   private IInstallationCallback? installationCallback;
   private int lastReportedProgressPercent;

   private static ILogger Logger => logger ??= Serilog.Log.ForContext<BootstrapperService>();

   public void ReportProgress(int progressPercent)
   {
      if (lastReportedProgressPercent == progressPercent)
      {
         return;
      }

      using (Logger.StartActivity("ReportProgress({ProgressPercent})", progressPercent))
      {
         lastReportedProgressPercent = progressPercent;
         installationCallback!.InstallProgressed(progressPercent);
      }
   }

   public void SetInstallationCallback(IInstallationCallback newInstallationCallback)
   {
      installationCallback = newInstallationCallback;
      // int.MinValue can never equal a real percentage, so the first report after a new callback
      // is always forwarded, even if it matches the last value sent to the previous callback.
      lastReportedProgressPercent = int.MinValue;
   }
}
