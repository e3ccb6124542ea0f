using System;
using OpenMcdf;

namespace Zaldaren.IO.Storage
{
    /// <summary>
    /// A compound (structured storage) file, read through OpenMcdf: its root storage is a folder of
    /// streams (files) and child storages (folders).
    /// </summary>
    public sealed class CompoundFile : IDisposable
    {
        private RootStorage rootStorage;

        public Folder Root { get; private set; }

        public void Open(string path, bool readOnly)
        {
            rootStorage = readOnly
                ? RootStorage.OpenRead(path)
                : RootStorage.Open(path, System.IO.FileMode.Open);
            Root = new Folder(rootStorage);
        }

        public void Dispose()
        {
            rootStorage?.Dispose();
            rootStorage = null;
            Root = null;
        }
    }
}
