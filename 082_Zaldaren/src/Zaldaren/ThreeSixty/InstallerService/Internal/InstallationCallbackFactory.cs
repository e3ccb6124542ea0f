/*
 * Adapts an IProgress<int> into an IInstallationCallback, so each reported installation percentage
 * is passed straight to it.
 */
using System;

namespace Zaldaren.ThreeSixty.InstallerService.Internal;

internal sealed class InstallationCallbackFactory : IInstallationCallbackFactory
{
   public IInstallationCallback Create(IProgress<int> progress)
   {
      return new ProgressReportingCallbackStub(progress);
   }

   private sealed class ProgressReportingCallbackStub : IInstallationCallback
   {
      private readonly IProgress<int> progress;

      public ProgressReportingCallbackStub(IProgress<int> progress)
      {
         this.progress = progress;
      }

      public void InstallProgressed(int progressPercentage)
      {
         // A null progress turns reports into a no-op instead of throwing.
         progress?.Report(progressPercentage);
      }
   }
}
