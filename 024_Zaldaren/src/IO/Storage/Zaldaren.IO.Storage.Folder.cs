using System;
using System.Linq;
using OpenMcdf;

namespace Zaldaren.IO.Storage
{
    /// <summary>
    /// A storage inside a <see cref="CompoundFile"/>.
    /// </summary>
    public sealed class Folder : IDisposable
    {
        private readonly OpenMcdf.Storage storage;

        internal Folder(OpenMcdf.Storage storage)
        {
            this.storage = storage;
        }

        public string Name => storage.EntryInfo.Name;

        public File[] GetFiles()
        {
            return storage.EnumerateEntries()
                .Where(entry => entry.Type == EntryType.Stream)
                .Select(entry => new File(entry.Name, storage))
                .ToArray();
        }

        public Folder[] GetFolders()
        {
            return storage.EnumerateEntries()
                .Where(entry => entry.Type == EntryType.Storage)
                .Select(entry => new Folder(storage.OpenStorage(entry.Name)))
                .ToArray();
        }

        public void Dispose()
        {
            // The storage's entries belong to the compound file, which closes them.
        }
    }
}
