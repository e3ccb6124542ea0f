/*
 * Synchronizes thumbnails for the media in every given folder, all at once. SynchronizeCoreAsync
 * turns the folders into one task per medium. Each task runs its own synchronizer from the
 * factory, built for ThumbnailConfig with the shared client and persisted-medium store. The run
 * finishes when every medium's task has finished.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Zaldaren.ThreeSixty.Api;
using Microsoft.Extensions.Logging;

namespace Zaldaren.ThreeSixty.Core.Internal.TeamMedia.Synchronizer
{
    internal sealed class FoldersSynchronizer : Core.Internal.Synchronizer
    {
        private readonly IEnumerable<Folder> folders;
        private readonly ISynchronizerFactory synchronizerFactory;
        private readonly ITeamMediaClient teamMediaClient;
        private readonly IPersistedAssetStore<PersistedMedium> persistedMediumStore;

        public FoldersSynchronizer(
            IEnumerable<Folder> folders,
            ISynchronizerFactory synchronizerFactory,
            ITeamMediaClient teamMediaClient,
            IPersistedAssetStore<PersistedMedium> persistedMediumStore)
        {
            this.folders = folders;
            this.synchronizerFactory = synchronizerFactory;
            this.teamMediaClient = teamMediaClient;
            this.persistedMediumStore = persistedMediumStore;
        }

        protected override Task SynchronizeCoreAsync(CancellationToken cancellationToken)
        {
            // SelectMany is lazy, so each medium's task is created and started only when
            // Task.WhenAll enumerates the sequence. With no folders, or only empty ones, this
            // returns an already completed task.
            return Task.WhenAll(folders.SelectMany(folder => SynchronizeFolderAssetsAsync(folder, cancellationToken)));
        }

        private IEnumerable<Task> SynchronizeFolderAssetsAsync(Folder folder, CancellationToken cancellationToken)
        {
            return folder.Media.Select(medium => ProcessMediumThumbnailsAsync(medium, cancellationToken));
        }

        private Task ProcessMediumThumbnailsAsync(Medium medium, CancellationToken cancellationToken)
        {
            // Each medium gets its own synchronizer. The StartNew call below is given an async
            // lambda, so it yields a Task<Task>. Unwrap hands back the inner task, so Task.WhenAll
            // waits for the synchronization to end rather than only for it to start.
            var synchronizer = this.synchronizerFactory.Create<ThumbnailConfig>(medium, teamMediaClient, this.persistedMediumStore);
            // RunContinuationsAsynchronously keeps continuations of the started task off the thread
            // that completes it.
            return Task.Factory.StartNew(
                () => synchronizer.SynchronizeAsync(cancellationToken),
                TaskCreationOptions.RunContinuationsAsynchronously).Unwrap();
        }
    }
}
