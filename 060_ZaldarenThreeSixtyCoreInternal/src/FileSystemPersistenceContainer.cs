/*
 * Presents a directory under the workspace root as a persistence container. Child directories
 * become nested containers and files become FileSystemPersistenceItem wrappers, and both lists are
 * built only on first access. Path turns the directory's full name into a relative persistence
 * path by removing the workspace root and splitting on the separator.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ThreeSixty.Core.Internal
{
    internal sealed class FileSystemPersistenceContainer : IPersistenceContainer
    {
        /// <summary>
        /// Lazy caches only the LINQ query, which is deferred, so each enumeration reads the
        /// directory again and creates new wrappers.
        /// </summary>
        private readonly System.Lazy<IEnumerable<IPersistenceContainer>> containers;
        private readonly System.Lazy<IEnumerable<IPersistenceItem>> items;
        private readonly IWorkspace workspace;
        private readonly IPersistencePathFactory persistencePathFactory;
        private readonly DirectoryInfo directoryInfo;

        public IEnumerable<IPersistenceContainer> Containers => containers.Value;
        public IEnumerable<IPersistenceItem> Items => items.Value;

        public IPersistencePath Path
        {
            get
            {
                // With root "C:\ws" and directory "C:\ws\a\b", this gives "\a\b", which is trimmed
                // to "a\b" and split into ["a","b"].
                var relativeDirectory = directoryInfo.FullName.Replace(workspace.RootPath, string.Empty);
                return persistencePathFactory.Create(relativeDirectory
                    .Trim(System.IO.Path.DirectorySeparatorChar)
                    .Split(System.IO.Path.DirectorySeparatorChar));
            }
        }

        public FileSystemPersistenceContainer(
            IWorkspace workspace,
            IPersistencePathFactory persistencePathFactory,
            DirectoryInfo directoryInfo)
        {
            this.workspace = workspace;
            this.persistencePathFactory = persistencePathFactory;
            this.directoryInfo = directoryInfo;

            // Children receive the same workspace and factory, so their paths stay relative to the
            // same root.
            containers = new System.Lazy<IEnumerable<IPersistenceContainer>>(() =>
                from directory in directoryInfo.EnumerateDirectories()
                select new FileSystemPersistenceContainer(workspace, persistencePathFactory, directory));

            items = new System.Lazy<IEnumerable<IPersistenceItem>>(() =>
                from file in directoryInfo.EnumerateFiles()
                select new FileSystemPersistenceItem(workspace, persistencePathFactory, file));
        }
    }
}
