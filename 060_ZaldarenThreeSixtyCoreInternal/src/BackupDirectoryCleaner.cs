using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Zaldaren.ThreeSixty.Core.Internal.Review;

namespace Zaldaren.ThreeSixty.Core.Internal
{
    /// <summary>
    /// Deletes the files left in the review backups folder of the workspace that no pending
    /// backup refers to any more.
    /// </summary>
    internal sealed class BackupDirectoryCleaner : IBackupDirectoryCleaner
    {
        private readonly IBackupPersistence backupPersistence;
        private readonly IWorkspace workspace;
        private readonly IContainerNames containerNames;

        public BackupDirectoryCleaner(IBackupPersistence backupPersistence, IWorkspace workspace, IContainerNames containerNames)
        {
            this.backupPersistence = backupPersistence;
            this.workspace = workspace;
            this.containerNames = containerNames;
        }

        public async Task CleanAsync()
        {
            var directory = Path.Combine(workspace.RootPath, containerNames.ReviewBackups);
            if (!Directory.Exists(directory))
            {
                return;
            }

            var pending = (await backupPersistence.ReadAsync().ConfigureAwait(false))
                .Where(args => args.ProjectFile != null)
                .Select(args => Path.GetFullPath(args.ProjectFile))
                .ToList();
            foreach (var file in Directory.GetFiles(directory).Where(file => !pending.Contains(Path.GetFullPath(file), StringComparer.OrdinalIgnoreCase)))
            {
                File.Delete(file);
            }
        }
    }
}
