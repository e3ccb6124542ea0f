using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Zaldaren.IO;
using Zaldaren;
using static Zaldaren.Windows.Forms.Instances;

namespace ElbeLia.CloudManager
{
    /// <summary>
    /// Supports saving a local project to the cloud through a throwaway copy in the temporary
    /// folder: it tracks which file is being transitioned and deletes the copy afterwards.
    /// </summary>
    public sealed class CloudSaveTransition
    {
        private readonly Serilog.ILogger logger;
        private string transitioningFilePath;

        public CloudSaveTransition(Serilog.ILogger logger)
        {
            this.logger = logger.ForContext<CloudSaveTransition>();
        }

        public bool IsTransitioning(string filePath)
        {
            // A CompareExchange with equal values is used as an atomic read of the field set from
            // other threads.
            var transitioningFilePath = Interlocked.CompareExchange(ref this.transitioningFilePath, null, null);
            return transitioningFilePath != null &&
                !string.IsNullOrEmpty(filePath) &&
                PathHelper.PathsEqual(transitioningFilePath, filePath);
        }

        public string CreateThrowawayFilePath()
        {
            // A new GUID gives each copy a unique name in the shared temporary folder.
            return Path.Combine(Path.GetTempPath(), $"{Guid.NewGuid():N}.{EnvironmentSettings.DefaultExt}");
        }

        public void DeleteThrowawayFile(string throwawayFilePath)
        {
            Task.Run(() =>
            {
                var (deleteSucceeded, deleteError) = FileHelper.TryDeleteWithErrorHandling(throwawayFilePath);
                if (!deleteSucceeded)
                {
                    // A stray copy left in the temporary folder is the better outcome than
                    // surfacing a second dialog over a save that went through.
                    logger.Warning(deleteError, "Could not delete the throwaway file {FilePath} after Save to Cloud", throwawayFilePath);
                }
            }).Forget();
        }

        /// <summary>
        /// Marks <paramref name="throwawayFilePath"/> as the file being transitioned until the
        /// returned scope is disposed, which restores the previous one.
        /// </summary>
        public IDisposable Begin(string throwawayFilePath)
        {
            // Scopes may nest; each one restores the path that was active when it began.
            var previousPath = Interlocked.Exchange(ref transitioningFilePath, throwawayFilePath);
            return new TransitionScope(this, previousPath);
        }

        private sealed class TransitionScope : IDisposable
        {
            private readonly CloudSaveTransition transition;
            private readonly string previousPath;
            private int isDisposed;

            public TransitionScope(CloudSaveTransition transition, string previousPath)
            {
                this.transition = transition;
                this.previousPath = previousPath;
            }

            public void Dispose()
            {
                // Only the first Dispose restores the previous path, so a second call cannot undo
                // a later Begin.
                if (Interlocked.Exchange(ref isDisposed, 1) == 0)
                {
                    Interlocked.Exchange(ref transition.transitioningFilePath, previousPath);
                }
            }
        }
    }
}
