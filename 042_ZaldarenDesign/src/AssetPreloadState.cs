/*
 * Wraps one preloadable asset together with a cancellation token, so that each preload step runs
 * only while cancellation has not been requested, and the token is passed on to those asset calls
 * that accept one. Size, the two checksum flags and the image check are read live from the asset
 * on every access, not stored.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Zaldaren.Model;

namespace Zaldaren.Design
{
    internal sealed class AssetPreloadState
    {
        public IPreloadableAsset Asset { get; }

        public long Size => Asset.Size;

        public bool HasStreamChecksum => Asset.HasStreamChecksum;

        public bool HasSourceChecksum => Asset.HasSourceChecksum;

        public bool IsImage => AssetTypeCalculator.IsImage(Asset.AssetType);

        /// <summary>
        /// This is checked only when a step starts. A step that is already running can stop only
        /// through the token it was given.
        /// </summary>
        private bool IsCancellationRequested => cancellationToken.IsCancellationRequested;

        private readonly CancellationToken cancellationToken;

        public AssetPreloadState(IPreloadableAsset asset, CancellationToken cancellationToken)
        {
            Asset = asset;
            this.cancellationToken = cancellationToken;
        }

        public void EnsureWorkingFileIsAvailable()
        {
            if (IsCancellationRequested) return;
            Asset.EnsureWorkingFileIsAvailable(cancellationToken, null);
        }

        public void CorrectDisplayName(IList<IShape> captionableShapes)
        {
            if (IsCancellationRequested) return;
            // CorrectDisplayName and SetConsumers receive no token, so this early return is their
            // only link to cancellation.
            Asset.CorrectDisplayName(captionableShapes);
        }

        public void SetConsumers(IEnumerable<IAssetConsumer> consumers)
        {
            if (IsCancellationRequested) return;
            Asset.SetConsumers(consumers);
        }

        public void CalculateStreamChecksum(IProgress<int> progress)
        {
            if (IsCancellationRequested) return;
            Asset.CalculateStreamChecksum(cancellationToken, progress);
        }

        public void CalculateSourceChecksum()
        {
            if (IsCancellationRequested) return;
            Asset.CalculateSourceChecksum(cancellationToken);
        }

        public void Preload()
        {
            if (IsCancellationRequested) return;
            Asset.Preload(cancellationToken);
        }
    }

}
