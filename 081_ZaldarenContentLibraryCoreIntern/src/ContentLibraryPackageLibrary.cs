/*
 * Base for content package libraries. It adds removal, on-demand download and validity checks on
 * top of the inherited package handling, and raises Removed and Unpublished events for listeners.
 * Subclasses supply Filters, and can narrow CanRemove and CanDownload. Every public operation
 * except IsValid calls CheckInitialized first. Unpublished is raised from OnMetasUpdated by
 * comparing the previous metas with the current Metas.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ContentLibrary.Core.Internal
{
    internal abstract class ContentLibraryPackageLibrary<T> : PackageLibrary<T>, IContentLibraryPackageLibrary<T>
        where T : IContentLibraryPackageMeta
    {
        public abstract IEnumerable<IFilter> Filters { get; }
        public event EventHandler<EventArgs<string>> Removed;
        public event EventHandler<EventArgs<string>> Unpublished;

        protected ContentLibraryPackageLibrary(IPackageManifestDataProvider<T> packageManifestDataProvider, IPackageDownloader<T> packageDownloader, IPackageAssetFactory<T> packageAssetFactory)
            : base(packageManifestDataProvider, packageDownloader, packageAssetFactory)
        {
        }

        /// <summary>
        /// Packages whose meta is marked AutoInstall cannot be removed, and subclasses can only add
        /// further restrictions by combining with this result.
        /// </summary>
        public virtual bool CanRemove(string packageId)
        {
            CheckInitialized();

            return !FindMatch(packageId).AutoInstall;
        }
        
        public void Remove(string packageId)
        {
            CheckInitialized();

            // The event is raised before the package is deleted, so handlers run while the package
            // still exists.
            NotifyRemoved(packageId);
            
            DeletePackage(FindMatch(packageId));
        }
        
        /// <summary>
        /// A download starts only when all three hold: the subclass allows it, the package is
        /// published, and it is not already downloaded. Otherwise the call does nothing.
        /// </summary>
        public void NotifyInUse(string packageId)
        {
            CheckInitialized();

            if (!CanDownload(packageId))
            {
                return;
            }

            if (!IsPublished(packageId) || IsDownloaded(packageId))
            {
                return;
            }

            CreatePackageDownload(packageId);
        }

        public bool IsValid(string packageId)
        {
            return IsPackageValid(packageId);
        }

        protected virtual bool CanDownload(string packageId)
        {
            return true;
        }

        /// <summary>
        /// A meta present before the update but absent from Metas now counts as unpublished, judged
        /// by T's equality. For example, original {A, B} and current {B, C} raise Unpublished for A
        /// only, and C raises nothing.
        /// </summary>
        protected override void OnMetasUpdated(IEnumerable<T> originalMetas)
        {
            var unpublishedMetas = originalMetas.Where(meta => !Metas.Contains(meta));
            foreach (T meta in unpublishedMetas)
            {
                NotifyUnpublished(meta.Id);
            }
        }

        private void NotifyRemoved(string packageId)
        {
            OnRemoved(EventArgs.Create(packageId));
        }

        private void OnRemoved(EventArgs<string> eventArgs)
        {
            // The handler is copied to a local first, so an unsubscribe between the null check and
            // the call cannot leave a null delegate to invoke.
            EventHandler<EventArgs<string>> handler = Removed;

            if (handler != null)
            {
                handler(this, eventArgs);
            }
        }

        private void NotifyUnpublished(string metaId)
        {
            OnUnpublished(EventArgs.Create(metaId));
        }

        private void OnUnpublished(EventArgs<string> eventArgs)
        {
            EventHandler<EventArgs<string>> handler = Unpublished;

            if (handler != null)
            {
                handler(this, eventArgs);
            }
        }
    }
}
