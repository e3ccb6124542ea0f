using System;
using System.Threading.Tasks;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ThreeSixty.Core.Internal.Review
{
    /// <summary>
    /// Keeps the list of pending review backups across restarts.
    /// </summary>
    internal interface IBackupPersistence : IDisposable
    {
        Task AddAsync(BackupArgs args);

        Task DeleteAsync(BackupArgs args);

        Task<BackupArgs[]> ReadAsync();
    }
}
