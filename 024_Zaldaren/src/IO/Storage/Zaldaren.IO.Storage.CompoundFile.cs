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
        private SummaryInformation summary;

        public Folder Root { get; private set; }

        /// <summary>
        /// The file's summary information, read when first asked for.
        /// </summary>
        public SummaryInformation Summary => summary ??= SummaryInformation.Read(rootStorage);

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
            summary = null;
        }
    }
}
