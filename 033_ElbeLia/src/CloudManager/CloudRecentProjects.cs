/*
 * Answers the recent-projects menu's per-file questions by combining the sync's current account,
 * an availability service and a title cache. Account changes, title loads and availability changes
 * are merged and throttled on the given scheduler, so a burst of them raises Changed only once. An
 * account change also marks cached titles stale and preloads the new account's recorded titles; an
 * availability change preloads as well. The cache reads titles in the background, so a display
 * name may be empty at first and arrive with a later Changed.
 */
using System;
using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Zaldaren.ThreeSixty.Model.CloudProjects;
using Zaldaren.Windows.Forms;

namespace ElbeLia.CloudManager
{
    /// <summary>
    /// Makes the recent-projects menu handle managed files: one that no longer exists on disk
    /// can still be opened, its title is shown in place of the file name, and one belonging to
    /// another account is left out.
    /// </summary>
    internal sealed class CloudRecentProjects : IRecentProjectsPolicy, IDisposable
    {
        /// <summary>
        /// Quiet period for the throttle: Changed fires only after 50 ms with no further event, so
        /// several title loads in quick succession cause one menu refresh.
        /// </summary>
        internal static readonly TimeSpan ChangeDelay = TimeSpan.FromMilliseconds(50);

        private readonly CloudProjectSync sync;
        private readonly CloudProjectTitleCache titleCache;
        private readonly ICloudProjectAvailability cloudProjectAvailability;
        private readonly IDisposable subscriptions;

        public event EventHandler Changed;

        public CloudRecentProjects(
            CloudProjectSync sync,
            CloudProjectTitleCache titleCache,
            IScheduler scheduler,
            ICloudProjectAvailability cloudProjectAvailability)
        {
            this.sync = sync;
            this.titleCache = titleCache;
            this.cloudProjectAvailability = cloudProjectAvailability;

            var accountChanges = Observable
                .FromEventPattern(
                    handler => sync.AccountChanged += handler,
                    handler => sync.AccountChanged -= handler)
                .Select(_ => Unit.Default);
            var titleLoads = Observable
                .FromEventPattern(
                    handler => titleCache.TitleLoaded += handler,
                    handler => titleCache.TitleLoaded -= handler)
                .Select(_ => Unit.Default);
            var availabilityChanges = Observable
                .FromEventPattern(
                    handler => cloudProjectAvailability.Changed += handler,
                    handler => cloudProjectAvailability.Changed -= handler)
                .Select(_ => Unit.Default);
            // Disposing this composite detaches every handler; the account and availability
            // subscriptions act immediately, while the merged one is throttled.
            subscriptions = new CompositeDisposable(
                accountChanges.Subscribe(_ => OnAccountChanged()),
                availabilityChanges.Subscribe(_ => PreloadTitles()),

                Observable
                    .Merge(Observable.Merge(accountChanges, titleLoads), availabilityChanges)
                    .Throttle(ChangeDelay, scheduler)
                    .Subscribe(_ => Changed?.Invoke(this, EventArgs.Empty)));

            // Initial preload, so the account's recorded titles can reach the cache before the
            // menu first asks for them.
            PreloadTitles();
        }

        public void Dispose()
        {
            subscriptions.Dispose();
        }

        public bool CanOpenMissingFile(string filePath)
        {
            return CloudProjectFileCache.TryGetManagedProjectId(filePath, out _);
        }

        public bool IsShown(string filePath)
        {
            // Unmanaged files are always shown; a managed one only while the cloud is available
            // and the file belongs to the current user's account.
            return !CloudProjectFileCache.TryGetManagedProjectId(filePath, out _) ||
                (cloudProjectAvailability.IsAvailable &&
                    CloudProjectFileCache.IsAccountsFile(
                        filePath,
                        sync.CurrentUserId));
        }

        public string GetDisplayName(string filePath)
        {
            if (!CloudProjectFileCache.TryGetManagedProjectId(filePath, out _))
            {
                return null;
            }

            if (!titleCache.TryGetTitle(filePath, out var title))
            {
                // Empty while the title is still being read; null once it is known
                // that there is none.
                return titleCache.IsTitleRead(filePath) ? null : string.Empty;
            }

            // Doubling ampersands stops the menu reading them as access-key markers, so a title
            // like "A&B" shows as typed rather than as "AB" with B underlined.
            return title.Replace("&", "&&");
        }

        public string GetToolTip(string filePath)
        {
            if (!CloudProjectFileCache.TryGetManagedProjectId(filePath, out _))
            {
                return null;
            }

            // The tooltip uses the raw title without escaping, and is empty until a title is
            // known.
            return titleCache.TryGetTitle(filePath, out var title) ? title : string.Empty;
        }

        public void RememberSavedTitle(string filePath, string title)
        {
            titleCache.RememberTitle(filePath, title);
        }

        public void RevalidateTitles()
        {
            titleCache.RevalidateTitles();
        }

        private void OnAccountChanged()
        {
            titleCache.RevalidateTitles();
            PreloadTitles();
        }

        private void PreloadTitles()
        {
            var accountId = sync.CurrentUserId;
            // Skipped while unavailable or signed out, since there is then no account key to read
            // recorded titles for.
            if (cloudProjectAvailability.IsAvailable && !string.IsNullOrEmpty(accountId))
            {
                titleCache.PreloadRecordedTitles(CloudProjectPaths.GetAccountKey(accountId));
            }
        }
    }
}
