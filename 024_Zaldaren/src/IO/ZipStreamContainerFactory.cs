using System.Collections.Generic;
using System.IO;
using System.Linq;
using ICSharpCode.SharpZipLib.Zip;

namespace Zaldaren.IO
{
    /// <summary>
    /// Stream containers kept as zip archives (SharpZipLib); a password encrypts the entries
    /// (AES-256). A child container is a zip archive stored as one entry of its parent.
    /// </summary>
    public sealed class ZipStreamContainerFactory : IStreamContainerFactory
    {
        public IWriteableStreamContainer Create(Stream containerStream, string password = null)
        {
            return new WriteableZipContainer(containerStream, password, null, null);
        }

        public IWriteableStreamContainer Create(IWriteableStreamContainer parentContainer, string childContainerName, string password = null)
        {
            return new WriteableZipContainer(new MemoryStream(), password, parentContainer, childContainerName);
        }

        public IReadableStreamContainer Open(Stream containerStream, string password = null)
        {
            return new ReadableZipContainer(containerStream, password);
        }

        private sealed class WriteableZipContainer : IWriteableStreamContainer
        {
            private readonly ZipOutputStream zip;
            private readonly MemoryStream childStream;
            private readonly IWriteableStreamContainer parent;
            private readonly string childName;
            private readonly bool encrypt;

            public WriteableZipContainer(Stream stream, string password, IWriteableStreamContainer parent, string childName)
            {
                zip = new ZipOutputStream(stream) { IsStreamOwner = parent != null };
                encrypt = !string.IsNullOrEmpty(password);
                if (encrypt)
                {
                    zip.Password = password;
                }

                childStream = parent != null ? (MemoryStream)stream : null;
                this.parent = parent;
                this.childName = childName;
            }

            public void AddEntry(string entryName, Stream stream, bool cleanName = false)
            {
                var name = cleanName ? ZipEntry.CleanName(entryName) : entryName;
                zip.PutNextEntry(new ZipEntry(name) { AESKeySize = encrypt ? 256 : 0 });
                stream.CopyTo(zip);
                zip.CloseEntry();
            }

            public void Dispose()
            {
                zip.Finish();
                if (parent != null)
                {
                    parent.AddEntry(childName, new MemoryStream(childStream.ToArray()));
                }

                zip.Dispose();
            }
        }

        private sealed class ReadableZipContainer : IReadableStreamContainer
        {
            private readonly ZipFile zip;

            public ReadableZipContainer(Stream stream, string password)
            {
                zip = new ZipFile(stream, leaveOpen: true);
                if (!string.IsNullOrEmpty(password))
                {
                    zip.Password = password;
                }
            }

            public IEnumerable<IStreamEntry> Entries => zip.Cast<ZipEntry>().Where(e => e.IsFile).Select(e => new Entry(zip, e)).ToList();

            public IStreamEntry FindEntry(string entryName, bool ignoreCase)
            {
                var index = zip.FindEntry(entryName, ignoreCase);
                return index < 0 ? null : new Entry(zip, zip[index]);
            }

            public void Dispose()
            {
                ((System.IDisposable)zip).Dispose();
            }
        }

        private sealed class Entry : IStreamEntry
        {
            private readonly ZipFile zip;
            private readonly ZipEntry entry;

            public Entry(ZipFile zip, ZipEntry entry)
            {
                this.zip = zip;
                this.entry = entry;
            }

            public string Name => entry.Name;

            public Stream Open() => zip.GetInputStream(entry);
        }
    }
}
