using System;
using System.IO;
using Zaldaren.IO.Storage;

namespace Zaldaren.IO.Packaging
{
    /// <summary>
    /// A project file of the older storage format: a compound file whose summary information
    /// holds the project's title and thumbnail.
    /// </summary>
    public sealed class PackageEnvelope : IDisposable
    {
        private static readonly byte[] Signature = { 0xD0, 0xCF, 0x11, 0xE0, 0xA1, 0xB1, 0x1A, 0xE1 };

        private readonly CompoundFile compoundFile = new CompoundFile();

        private PackageEnvelope()
        {
        }

        public SummaryInformation Properties => compoundFile.Summary;

        /// <summary>
        /// Whether the file starts with the compound file signature.
        /// </summary>
        public static bool IsStorageFile(string path)
        {
            var header = new byte[Signature.Length];
            using (var stream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                if (stream.Read(header, 0, header.Length) != header.Length)
                {
                    return false;
                }
            }

            for (int i = 0; i < header.Length; i++)
            {
                if (header[i] != Signature[i])
                {
                    return false;
                }
            }

            return true;
        }

        public static PackageEnvelope OpenReadOnly(string path)
        {
            var envelope = new PackageEnvelope();
            envelope.compoundFile.Open(path, true);
            return envelope;
        }

        public void Dispose()
        {
            compoundFile.Dispose();
        }
    }
}
