using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Zaldaren.ThreeSixty.Model;
using Microsoft.VisualStudio.Threading;
using Zaldaren.IO;
using Zaldaren.Model;

namespace Zaldaren.ThreeSixty.Core.Internal.Review
{
    /// <summary>
    /// An internal service that persists backup info
    /// </summary>
    internal class BackupPersistence : TypePersistence<IList<BackupArgs>, List<BackupArgs>>, IBackupPersistence
    {
        private const string Password = "<BACKUP_CRYPTOR_PASSWORD>";

        private readonly ISerializer serializer;
        private readonly IList<BackupArgs> backups;
        private readonly AsyncReaderWriterLock asyncLock;
        private bool loadFailed;

        public BackupPersistence(IPersistence persistence, IPersistencePathFactory persistencePathFactory, IContainerNames containerNames, ICryptorFactory cryptorFactory, IErrorReporter errorReporter, JoinableTaskFactory jtf)
            : base(
                persistence,
                new PersistenceItem(persistencePathFactory.Create(
                    new[] { containerNames.ReviewBackups })),
                new RubyCaseJsonConvertSerializer(),
                cryptorFactory.Create(
                    Password),
                errorReporter)
        {
            // This uses the same serializer type as the base, so saved data matches the format
            // Load reads.
            serializer = new RubyCaseJsonConvertSerializer();

            try
            {
                // Any load failure leaves an empty list; when a stored file exists, its entries are
                // loaded again before the next add or delete saves the file.
                backups = Load();
            }
            catch
            {
                backups = new List<BackupArgs>();
                loadFailed = Exists;
            }

            // The lock is created after loading because nothing else can reach the list while the
            // constructor runs.
            asyncLock = new AsyncReaderWriterLock(jtf.Context);
        }

        #region Save/Delete

        private void EnsureLoaded()
        {
            if (!loadFailed) return;
            var stored = Load();
            for (int i = stored.Count - 1; i >= 0; i--) backups.Insert(0, stored[i]);
            loadFailed = false;
        }

        /// <inheritdoc />
        public void Dispose()
        {
            base.Dispose();
            asyncLock.Dispose();
        }

        /// <summary>
        /// Save a backup result
        /// </summary>
        public async Task AddAsync(BackupArgs args)
        {
            // The write lock is held across SaveAsync, so saves run one at a time and the list
            // cannot change while it is being serialized.
            using (await asyncLock.WriteLockAsync())
            {
                // Add the item to the list
                EnsureLoaded();
                backups.Add(args);

                // Resave the file
                await SaveAsync(serializer.Serialize(backups)).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Delete a backup result
        /// </summary>
        public async Task DeleteAsync(BackupArgs args)
        {
            // If args is not in the list, Remove changes nothing, but the unchanged list is still
            // saved.
            using (await asyncLock.WriteLockAsync())
            {
                // Remove the item from the list
                EnsureLoaded();
                backups.Remove(args);

                // Resave the file
                await SaveAsync(serializer.Serialize(backups)).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Reads a backup result
        /// </summary>
        public async Task<BackupArgs[]> ReadAsync()
        {
            using (await asyncLock.ReadLockAsync())
            {
                // This returns a copy, so callers never hold the live list outside the lock.
                return backups.ToArray();
            }
        }

        #endregion
    }
}
