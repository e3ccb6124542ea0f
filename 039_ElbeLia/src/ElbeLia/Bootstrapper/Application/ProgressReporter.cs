/*
 * Combines the engine's cache and execute progress events into one overall percentage and raises
 * ProgressUpdated on every update. The constructor subscribes seven handlers to the engine and
 * Dispose removes the same seven, so the reporter must be disposed to stop receiving events.
 * ApplyBegin resets both counters and records the phase count, and every later cache or execute
 * update recomputes the average over the phases.
 */
using System;
using WixToolset.BootstrapperApplicationApi;

namespace ElbeLia.Bootstrapper.Application
{
    internal sealed class ProgressReporter : IProgressReporter
    {
        private int cacheProgress;
        private int executeProgress;
        private readonly IDefaultBootstrapperApplication bootstrapperApplication;

        public event EventHandler<ProgressPercentEventArgs> ProgressUpdated;

        private int CacheProgress
        {
            get => cacheProgress;
            set
            {
                cacheProgress = value;
                NotifyProgressUpdated();
            }
        }

        private int ExecuteProgress
        {
            get => executeProgress;
            set
            {
                executeProgress = value;
                NotifyProgressUpdated();
            }
        }

        /// <summary>
        /// Integer average over the phases: with 2 phases, cache 100 and execute 45 give 145 / 2 =
        /// 72, and the remainder is dropped.
        /// </summary>
        private int ProgressPercent => (CacheProgress + ExecuteProgress) / ProgressPhases;

        private int ProgressPhases { get; set; }

        public ProgressReporter(IDefaultBootstrapperApplication bootstrapperApplication)
        {
            this.bootstrapperApplication = bootstrapperApplication;
            SubscribeToEvents();
        }

        public void Dispose() => UnsubscribeFromEvents();

        private void SubscribeToEvents()
        {
            bootstrapperApplication.ApplyBegin += OnApplyBegin;
            bootstrapperApplication.CacheAcquireProgress += OnCacheProgress;
            bootstrapperApplication.CacheContainerOrPayloadVerifyProgress += OnCacheProgress;
            bootstrapperApplication.CachePayloadExtractProgress += OnCacheProgress;
            bootstrapperApplication.CacheVerifyProgress += OnCacheProgress;
            bootstrapperApplication.CacheComplete += OnCacheComplete;
            bootstrapperApplication.ExecuteProgress += OnExecuteProgress;
        }

        private void UnsubscribeFromEvents()
        {
            bootstrapperApplication.ApplyBegin -= OnApplyBegin;
            bootstrapperApplication.CacheAcquireProgress -= OnCacheProgress;
            bootstrapperApplication.CacheContainerOrPayloadVerifyProgress -= OnCacheProgress;
            bootstrapperApplication.CachePayloadExtractProgress -= OnCacheProgress;
            bootstrapperApplication.CacheVerifyProgress -= OnCacheProgress;
            bootstrapperApplication.CacheComplete -= OnCacheComplete;
            bootstrapperApplication.ExecuteProgress -= OnExecuteProgress;
        }
        private void OnApplyBegin(object sender, ApplyBeginEventArgs e)
        {
            // The fields are set directly rather than through the properties, so the reset raises
            // no ProgressUpdated computed with the old phase count.
            executeProgress = 0;
            cacheProgress = 0;
            ProgressPhases = e.PhaseCount;
        }
        /// <summary>
        /// All four cache progress events share this handler, so CacheProgress holds whichever
        /// overall percentage arrived last.
        /// </summary>
        private void OnCacheProgress(object sender, CacheProgressBaseEventArgs e) => CacheProgress = e.OverallPercentage;
        private void OnCacheComplete(object sender, CacheCompleteEventArgs cacheCompleteEventArgs) => CacheProgress = 100; //the engine doesn't send a final 100% message, so we need to manually record it
        private void OnExecuteProgress(object sender, ExecuteProgressEventArgs executeProgressEventArgs) => ExecuteProgress = executeProgressEventArgs.OverallPercentage;
        private void NotifyProgressUpdated() => OnProgressUpdated(new ProgressPercentEventArgs(ProgressPercent));
        /// <summary>
        /// Raised synchronously on the thread that delivered the engine event; with no subscribers
        /// nothing happens.
        /// </summary>
        private void OnProgressUpdated(ProgressPercentEventArgs eventArgs) => ProgressUpdated?.Invoke(this, eventArgs);
    }
}
