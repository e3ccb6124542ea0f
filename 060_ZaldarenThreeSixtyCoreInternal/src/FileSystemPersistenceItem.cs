/*
 * Presents a file under the workspace root as a persistence item whose Path is derived the same
 * way as a FileSystemPersistenceContainer's.
 */
using System.IO;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ThreeSixty.Core.Internal
{
    internal sealed class FileSystemPersistenceItem : IPersistenceItem
    {
        private readonly IWorkspace workspace;
        private readonly IPersistencePathFactory persistencePathFactory;
        private readonly FileInfo fileInfo;

        public IPersistencePath Path
        {
            get
            {
                // With root "/ws" and file "/ws/cache/x.json", this gives "/cache/x.json", which
                // is trimmed and split into ["cache","x.json"], so the file name is the last
                // segment.
                var relativePath = fileInfo.FullName.Replace(workspace.RootPath, string.Empty);
                return persistencePathFactory.Create(relativePath
                    .Trim(System.IO.Path.DirectorySeparatorChar)
                    .Split(System.IO.Path.DirectorySeparatorChar));
            }
        }

        public FileSystemPersistenceItem(IWorkspace workspace, IPersistencePathFactory persistencePathFactory, FileInfo fileInfo)
        {
            this.workspace = workspace;
            this.persistencePathFactory = persistencePathFactory;
            this.fileInfo = fileInfo;
        }
    }
}
