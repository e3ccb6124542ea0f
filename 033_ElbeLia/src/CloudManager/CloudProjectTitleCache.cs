using System;
using System.Collections.Concurrent;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using Zaldaren;
using Zaldaren.ThreeSixty.Model.CloudProjects;
using ElbeLia.Forms;

namespace ElbeLia.CloudManager
{
    /// <summary>
    /// Remembers a managed file's display title. The file reads that supply it are slow, so
    /// they always run in the background: a miss starts a read and <see cref="TitleLoaded"/>
    /// is raised once it finishes. The titles recorded for the account can be preloaded, so
    /// the menu is filled from those first.
    /// </summary>
    internal sealed class CloudProjectTitleCache
    {
        /// <summary>
        /// Keyed by account and project id (see TitleKey), so the same project seen through
        /// different paths shares one entry.
        /// </summary>
        private readonly ConcurrentDictionary<string, TitleEntry> entriesByProjectId =
            new ConcurrentDictionary<string, TitleEntry>(StringComparer.Ordinal);

        /// <summary>
        /// Keys with a background read in progress, so that repeated requests for the same
        /// file don't start another read while one is running.
        /// </summary>
        private readonly ConcurrentDictionary<string, byte> titleLoadsInProgress =
            new ConcurrentDictionary<string, byte>(StringComparer.Ordinal);

        private readonly Func<string, string> readTitle;

        public event EventHandler TitleLoaded;

        public CloudProjectTitleCache()
            : this(ReadTitleFromDisk)
        {
        }

        /// <summary>
        /// The reader runs on a thread-pool thread and may return null for "no title"; a null
        /// result is stored as an empty title.
        /// </summary>
        internal CloudProjectTitleCache(Func<string, string> readTitle)
        {
            this.readTitle = readTitle;
        }

        /// <summary>
        /// Returns true with the file's remembered <paramref name="title"/>. An unrecorded or
        /// stale file is read afresh in the background, and the caller is told to look again
        /// when that read finishes.
        /// </summary>
        public bool TryGetTitle(string filePath, out string title)
        {
            title = null;
            if (!CloudProjectPaths.TryParseManagedFilePath(filePath, out var accountKey, out var projectId, rootDirectory: null))
            {
                return false;
            }

            var key = TitleKey(accountKey, projectId);
            // A miss inserts a not-read placeholder; the background read only replaces that exact
            // placeholder object.
            var entry = entriesByProjectId.GetOrAdd(key, _ => TitleEntry.CreateNotRead());
            if (entry.IsRead)
            {
                title = entry.Title;
                if (entry.IsStale)
                {
                    LoadTitleInBackground(filePath, key, entry, readTitle);
                }

                // A read that found nothing is stored as an empty title, so it reports false
                // without starting another read.
                return title.Length > 0;
            }

            LoadTitleInBackground(filePath, key, entry, readTitle);
            return false;
        }

        public void ForgetTitle(string filePath)
        {
            if (CloudProjectPaths.TryParseManagedFilePath(filePath, out var accountKey, out var projectId, rootDirectory: null))
            {
                // Replacing with a fresh placeholder makes any read still in progress lose its
                // TryUpdate, since it started from the old entry.
                entriesByProjectId[TitleKey(accountKey, projectId)] = TitleEntry.CreateNotRead();
            }
        }

        /// <summary>
        /// Rereads the title recorded for <paramref name="filePath"/>'s account in the
        /// background, without opening the file itself, and raises <see cref="TitleLoaded"/>
        /// once the answer is in.
        /// </summary>
        public void ReloadRecordedTitle(string filePath)
        {
            if (!CloudProjectPaths.TryParseManagedFilePath(filePath, out var accountKey, out var projectId, rootDirectory: null))
            {
                return;
            }

            var key = TitleKey(accountKey, projectId);
            var entry = TitleEntry.CreateNotRead();
            // A new placeholder is installed first, so an older read finishing later cannot
            // overwrite what this reload finds.
            entriesByProjectId[key] = entry;
            // Runs even when another read holds the in-progress slot for this key; only the read
            // that took the slot releases it.
            LoadTitleInBackground(filePath, key, entry, TryReadRecordedTitle, isLoadedAlongsideAnother: true);
        }

        public void RememberTitle(string filePath, string title)
        {
            // An empty or null title is treated as unknown, so the next lookup reads the file
            // again.
            if (string.IsNullOrEmpty(title))
            {
                ForgetTitle(filePath);
                return;
            }

            if (CloudProjectPaths.TryParseManagedFilePath(filePath, out var accountKey, out var projectId, rootDirectory: null))
            {
                entriesByProjectId[TitleKey(accountKey, projectId)] = new TitleEntry(title);
            }
        }

        /// <summary>
        /// Marks every remembered title stale. Entries that have not been read yet are left
        /// as they are.
        /// </summary>
        public void RevalidateTitles()
        {
            foreach (var (projectId, entry) in entriesByProjectId)
            {
                if (entry.IsRead && !entry.IsStale)
                {
                    // TryUpdate against the observed entry skips an entry that changed since
                    // enumeration, such as a newly remembered title.
                    entriesByProjectId.TryUpdate(projectId, entry.AsStale(), entry);
                }
            }
        }

        /// <summary>
        /// True once the title for <paramref name="filePath"/> has been read, whether or not
        /// a title was found.
        /// </summary>
        public bool IsTitleRead(string filePath)
        {
            return CloudProjectPaths.TryParseManagedFilePath(filePath, out var accountKey, out var projectId, rootDirectory: null) &&
                entriesByProjectId.TryGetValue(TitleKey(accountKey, projectId), out var entry) &&
                entry.IsRead;
        }

        /// <summary>
        /// Reads all titles recorded for the account in the background and adds those that
        /// are not known yet, raising <see cref="TitleLoaded"/> if anything was added.
        /// </summary>
        public void PreloadRecordedTitles(string accountKey)
        {
            Task.Run(() =>
            {
                var changed = false;
                var recordedTitles = new CloudProjectTitles(
                    CloudProjectPaths.GetTitlesDirectory(accountKey));
                foreach (var (projectId, title) in recordedTitles.LoadAll())
                {
                    var key = TitleKey(accountKey, projectId);
                    // Preloaded titles are marked stale, so the first lookup shows them at once
                    // but still rereads the file.
                    var freshEntry = new TitleEntry(title, isStale: true);
                    if (entriesByProjectId.TryAdd(key, freshEntry))
                    {
                        changed = true;
                        continue;
                    }

                    // Only a not-read placeholder is replaced; a title already read or remembered
                    // is kept over the recorded one.
                    if (entriesByProjectId.TryGetValue(key, out var existing) &&
                        !existing.IsRead &&
                        entriesByProjectId.TryUpdate(key, freshEntry, existing))
                    {
                        changed = true;
                    }
                }

                if (changed)
                {
                    TitleLoaded?.Invoke(this, EventArgs.Empty);
                }
            }).Forget();
        }

        private static string TitleKey(string accountKey, string projectId)
        {
            // For example, account "a" and project "p" give the key "a/p".
            return accountKey + '/' + projectId;
        }

        private static string ReadTitleFromDisk(string filePath)
        {
            // Falls back to the title recorded for the account when the file is missing
            // or has no title of its own.
            return TryReadFileTitle(filePath) ?? TryReadRecordedTitle(filePath);
        }

        private static string TryReadRecordedTitle(string filePath)
        {
            return CloudProjectPaths.TryParseManagedFilePath(filePath, out var accountKey, out var projectId, rootDirectory: null) &&
                new CloudProjectTitles(
                    CloudProjectPaths.GetTitlesDirectory(accountKey)).TryLoad(projectId, out var title)
                    ? title
                    : null;
        }

        private static string TryReadFileTitle(string filePath)
        {
            if (!File.Exists(filePath))
            {
                return null;
            }

            try
            {
                var (title, recordingThumbnailImage) = ProjectFileSummary.Read(filePath);
                // Only the title is needed; the thumbnail is disposed straight away.
                recordingThumbnailImage?.Dispose();
                return string.IsNullOrEmpty(title) ? null : title;
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException || ex is ExternalException)
            {
                return null;
            }
        }

        private void LoadTitleInBackground(string filePath, string key, TitleEntry startedFrom, Func<string, string> read, bool isLoadedAlongsideAnother = false)
        {
            // Whoever adds the key holds the slot; a second caller returns here unless it is a
            // reload.
            var isHoldingPlace = titleLoadsInProgress.TryAdd(key, 0);
            if (!isHoldingPlace && !isLoadedAlongsideAnother)
            {
                return;
            }

            Task.Run(() =>
            {
                try
                {
                    var title = read(filePath) ?? string.Empty;

                    // Only the entry this read started from is replaced, so a title
                    // written in the meantime wins.
                    entriesByProjectId.TryUpdate(key, new TitleEntry(title), startedFrom);
                }
                finally
                {
                    if (isHoldingPlace)
                    {
                        titleLoadsInProgress.TryRemove(key, out _);
                    }
                }

                // Raised after every read, even when TryUpdate lost the race, so listeners always
                // get to look again.
                TitleLoaded?.Invoke(this, EventArgs.Empty);
            }).Forget();
        }

        /// <summary>
        /// <c>Title</c> is null until the file is read: an empty read and a file that was
        /// never read are not the same thing.
        /// </summary>
        private sealed class TitleEntry
        {
            public TitleEntry(string title, bool isStale = false)
            {
                Title = title;
                IsStale = isStale;
            }

            public string Title { get; }

            public bool IsStale { get; }

            public bool IsRead => Title != null;

            public static TitleEntry CreateNotRead()
            {
                return new TitleEntry(title: null);
            }

            public TitleEntry AsStale()
            {
                return new TitleEntry(Title, isStale: true);
            }
        }
    }
}
