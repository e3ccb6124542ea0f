/*
 * Turns bootstrapper cache and execute progress events into a single percentage and raises
 * ProgressUpdated whenever either part changes. Subscriptions start in the constructor and end in
 * Dispose. For uninstall only execute progress counts; otherwise cache and execute are averaged.
 */
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

namespace Zaldaren.Bootstrapper.Application
{
    using System;

    internal sealed class ProgressReporter : IProgressReporter, IDisposable
    {
        private int cacheProgress;
        private int executeProgress;
        private readonly IBootstrapperApplication bootstrapperApplication;
        private readonly LaunchAction launchAction;
        /// <summary>
        /// Raised on every cache or execute update, even if the computed percentage is unchanged.
        /// </summary>
        public event EventHandler<ProgressPercentEventArgs> ProgressUpdated;

        /// <summary>
        /// Assigning through this property, not the field, is what raises the event.
        /// </summary>
        private int CacheProgress
        {
            get { return cacheProgress; }
            set
            {
                cacheProgress = value;
                NotifyProgressUpdated();
            }
        }

        private int ExecuteProgress
        {
            get { return executeProgress; }
            set
            {
                executeProgress = value;
                NotifyProgressUpdated();
            }
        }

        private int ProgressPercent
        {
            get
            {
                return launchAction == LaunchAction.Uninstall
                    ? UninstallProgressPercent
                    : InstallProgressPercent;
            }
        }

        /// <summary>
        /// Integer average that truncates: cache 100 and execute 40 give 70, and cache 50 and
        /// execute 25 give 37.
        /// </summary>
        private int InstallProgressPercent
        {
            get { return (CacheProgress + ExecuteProgress) / 2; }
        }

        /// <summary>
        /// Cache progress is ignored for uninstall, so the bar follows execution alone.
        /// </summary>
        private int UninstallProgressPercent
        {
            get { return ExecuteProgress; }
        }

        public ProgressReporter(IBootstrapperApplication bootstrapperApplication, LaunchAction launchAction)
        {
            this.bootstrapperApplication = bootstrapperApplication;
            this.launchAction = launchAction;

            // Subscribing here means updates begin as soon as the reporter exists. Dispose must be
            // called to detach it from the bootstrapper application.
            SubscribeToEvents();
        }

        public void Dispose()
        {
            UnsubscribeFromEvents();
        }

        private void SubscribeToEvents()
        {
            bootstrapperApplication.CacheAcquireProgress += BootstrapperApplicationOnCacheAcquireProgress;
            bootstrapperApplication.CacheComplete += BootstrapperApplicationOnCacheComplete;
            bootstrapperApplication.ExecuteProgress += BootstrapperApplicationOnExecuteProgress;
        }

        private void UnsubscribeFromEvents()
        {
            bootstrapperApplication.CacheAcquireProgress -= BootstrapperApplicationOnCacheAcquireProgress;
            bootstrapperApplication.CacheComplete -= BootstrapperApplicationOnCacheComplete;
            bootstrapperApplication.ExecuteProgress -= BootstrapperApplicationOnExecuteProgress;
        }

        private void BootstrapperApplicationOnCacheAcquireProgress(
            object sender,
            CacheAcquireProgressEventArgs cacheAcquireProgressEventArgs)
        {
            CacheProgress = cacheAcquireProgressEventArgs.OverallPercentage;
        }

        private void BootstrapperApplicationOnCacheComplete(object sender, CacheCompleteEventArgs cacheCompleteEventArgs)
        {
            // Forces the cache half to full on completion, whatever the last acquire percentage
            // was.
            CacheProgress = 100;
        }

        private void BootstrapperApplicationOnExecuteProgress(
            object sender,
            ExecuteProgressEventArgs executeProgressEventArgs)
        {
            ExecuteProgress = executeProgressEventArgs.OverallPercentage;
        }

        private void NotifyProgressUpdated()
        {
            OnProgressUpdated(new ProgressPercentEventArgs(ProgressPercent));
        }

        private void OnProgressUpdated(ProgressPercentEventArgs eventArgs)
        {
            // Copying the delegate first keeps a handler removed between the null check and the
            // call from causing a null invocation.
            var progress = ProgressUpdated;
            if (progress != null)
            {
                progress(this, eventArgs);
            }
        }
    }
}
