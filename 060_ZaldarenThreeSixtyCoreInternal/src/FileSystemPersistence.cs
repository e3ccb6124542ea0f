using System.IO;
using System.Linq;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ThreeSixty.Core.Internal
{
    /// <summary>
    /// Keeps persistence items as files under a workspace folder, one path segment a folder. An
    /// item is written to a temporary file first and becomes the item when it is finalized, so a
    /// reader never sees a half-written file.
    /// </summary>
    internal sealed class FileSystemPersistence : IPersistence
    {
        private const string TemporarySuffix = ".tmp";
        private const string MetaDataSuffix = ".meta";

        private readonly IWorkspace workspace;
        private readonly IPersistencePathFactory persistencePathFactory;

        public FileSystemPersistence(IWorkspace workspace, IPersistencePathFactory persistencePathFactory)
        {
            this.workspace = workspace;
            this.persistencePathFactory = persistencePathFactory;
        }

        public Stream CreateStream(IPersistenceItem item) => CreateFile(GetFilePath(item));

        public Stream OpenStream(IPersistenceItem item) => File.OpenRead(GetFilePath(item));

        public Stream CreateTemporaryStream(IPersistenceItem item) => CreateFile(GetFilePath(item) + TemporarySuffix);

        public void Delete(IPersistenceItem item)
        {
            File.Delete(GetFilePath(item));
            File.Delete(GetFilePath(item) + MetaDataSuffix);
        }

        public void DeleteTemporary(IPersistenceItem item) => File.Delete(GetFilePath(item) + TemporarySuffix);

        public bool Exists(IPersistenceItem item) => File.Exists(GetFilePath(item));

        public IPersistenceContainer GetContainer(IPersistencePath path)
        {
            var directory = new DirectoryInfo(GetFullPathString(path));
            directory.Create();
            return new FileSystemPersistenceContainer(workspace, persistencePathFactory, directory);
        }

        /// <summary>The stored item at the path, or null when nothing is stored there.</summary>
        public IPersistenceItem GetItem(IPersistencePath path)
        {
            var file = new FileInfo(GetFullPathString(path));
            return file.Exists ? new FileSystemPersistenceItem(workspace, persistencePathFactory, file) : null;
        }

        public IPersistencePath GetFullPath(IPersistencePath path) =>
            persistencePathFactory.Create(new[] { workspace.RootPath }.Concat(path));

        /// <summary>
        /// Replaces the item with its temporary file and records the metadata beside it.
        /// </summary>
        public void Finalize(IPersistenceItem item, PersistenceItemMetaData metaData = null)
        {
            var filePath = GetFilePath(item);
            File.Delete(filePath);
            File.Move(filePath + TemporarySuffix, filePath);
            if (metaData != null)
            {
                File.WriteAllLines(filePath + MetaDataSuffix, new[] { metaData.Size.ToString(), metaData.MediaType ?? string.Empty });
            }
        }

        public PersistenceItemMetaData FindMetaData(IPersistenceItem item)
        {
            var metaDataPath = GetFilePath(item) + MetaDataSuffix;
            if (!File.Exists(metaDataPath))
            {
                return null;
            }

            var lines = File.ReadAllLines(metaDataPath);
            return new PersistenceItemMetaData(long.Parse(lines[0]), lines.Length > 1 && lines[1].Length > 0 ? lines[1] : null);
        }

        private static Stream CreateFile(string filePath)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(filePath));
            return File.Create(filePath);
        }

        private string GetFilePath(IPersistenceItem item) => GetFullPathString(item.Path);

        private string GetFullPathString(IPersistencePath path) => Path.Combine(GetFullPath(path).ToArray());
    }
}
