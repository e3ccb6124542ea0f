using System;
using System.IO;

namespace Zaldaren.IO.Storage
{
    /// <summary>
    /// A stream inside a <see cref="Folder"/> of a <see cref="CompoundFile"/>.
    /// </summary>
    public sealed class File : IDisposable
    {
        private readonly OpenMcdf.Storage parent;
        private Stream stream;

        internal File(string name, OpenMcdf.Storage parent)
        {
            Name = name;
            this.parent = parent;
        }

        public string Name { get; }

        public Stream OpenRead()
        {
            stream?.Dispose();
            stream = parent.OpenStream(Name);
            return stream;
        }

        public void Dispose()
        {
            stream?.Dispose();
            stream = null;
        }
    }
}
