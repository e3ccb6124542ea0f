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
                // Any load failure leaves an empty list, so the next add or delete overwrites the
                // stored file with only the entries added since start.
                backups = Load();
            }
            catch
            {
                backups = new List<BackupArgs>();
            }

            // The lock is created after loading because nothing else can reach the list while the
            // constructor runs.
            asyncLock = new AsyncReaderWriterLock(jtf.Context);
        }

        #region Save/Delete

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
