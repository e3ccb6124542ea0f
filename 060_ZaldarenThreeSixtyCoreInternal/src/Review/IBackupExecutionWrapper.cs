using System.Threading;
using System.Threading.Tasks;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ThreeSixty.Core.Internal.Review
{
    /// <summary>
    /// Runs one review backup; the result tells whether it finished.
    /// </summary>
    internal interface IBackupExecutionWrapper
    {
        Task<bool> BackupAsync(BackupArgs backupArgs, CancellationToken token);
    }
}
