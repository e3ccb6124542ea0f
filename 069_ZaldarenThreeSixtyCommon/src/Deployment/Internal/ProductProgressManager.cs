/*
 * Tracks combined progress for one product's install or uninstall and republishes it as
 * whole-number progress events. StartInstall or StartUninstall replaces the current progress
 * manager with a fresh one from the factory, moves the subscription over, and emits 0. Download
 * and install reporters feed fixed section ids on that manager and are ignored until one of the
 * start methods has been called.
 */
using System;
using Zaldaren.Model;
using Zaldaren.Progress;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.Utility;

namespace Zaldaren.ThreeSixty.Common.Deployment.Internal
{
    internal sealed class ProductProgressManager : IProductProgressManager
    {
        /// <summary>
        /// These ids are the dictionary keys the progress manager factory uses for its sections, so
        /// the two must stay in step.
        /// </summary>
        public const int DownloadSectionId = 0;
        public const int InstallSectionId = 1;

        private IProgressManager<int> currentProgressManager;
        /// <summary>
        /// Set only by the start methods; decides whether install reports also mark the download
        /// section complete.
        /// </summary>
        private bool installing;
        private readonly ProductFamily productFamily;
        private readonly IProgressManagerFactory progressManagerFactory;

        public event EventHandler<EventArgs<int>> Progressed;

        public IProgress<int> DownloadProgress { get; }
        public IProgress<int> InstallProgress { get; }

        private IProgressManager<int> CurrentProgressManager
        {
            get => currentProgressManager;
            set
            {
                // Assigning the same manager again does nothing, so listeners are not reset to 0.
                if (currentProgressManager != null && currentProgressManager.Equals(value))
                {
                    return;
                }

                UnsubscribeFromEvents();
                currentProgressManager = value;
                SubscribeToEvents();

                // Each new operation starts by announcing 0 percent to listeners.
                NotifyProgressed(0);
            }
        }

        public ProductProgressManager(ProductFamily productFamily,
                                      IProgressManagerFactory progressManagerFactory)
        {
            this.productFamily = productFamily;
            this.progressManagerFactory = progressManagerFactory;

            // Null-conditional calls mean reports made before StartInstall or StartUninstall are
            // dropped.
            DownloadProgress = new DelegateProgress<int>(progress => CurrentProgressManager?.ProgressProvider.UpdateProgress(progressSectionId: DownloadSectionId,
                                                                                                                              current: progress));
            InstallProgress = new DelegateProgress<int>(progress =>
            {
                // During an install, any install report first closes the download section, so
                // download progress never trails behind once installing begins; uninstall managers
                // have no download section to close.
                if (installing)
                {
                    CurrentProgressManager?.ProgressProvider.SetSectionComplete(DownloadSectionId);
                }

                CurrentProgressManager?.ProgressProvider.UpdateProgress(progressSectionId: InstallSectionId,
                                                                        current: progress);
            });
        }

        public void StartInstall()
        {
            // The manager is assigned before the flag is set, so the 0 event is raised before
            // installing becomes true.
            CurrentProgressManager = progressManagerFactory.CreateInstall(productFamily);
            installing = true;
        }

        public void StartUninstall()
        {
            CurrentProgressManager = progressManagerFactory.CreateUninstall();
            installing = false;
        }

        private void SubscribeToEvents()
        {
            CurrentProgressManager.ProgressReporter.PercentChanged += ProgressReporterOnPercentChanged;
        }

        private void UnsubscribeFromEvents()
        {
            if (CurrentProgressManager is null)
            {
                return;
            }

            CurrentProgressManager.ProgressReporter.PercentChanged -= ProgressReporterOnPercentChanged;
        }

        private void ProgressReporterOnPercentChanged(object sender,
                                                      TypedEventArgs<float> typedEventArgs)
        {
            // Math.Round rounds halves to even by default, so 62.5 percent is reported as 62 and
            // 63.5 as 64.
            NotifyProgressed((int) Math.Round(typedEventArgs.Value));
        }

        private void NotifyProgressed(int value)
        {
            Progressed?.Invoke(sender: this,
                               e: EventArgs.Create(value));
        }
    }
}
