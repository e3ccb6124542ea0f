/*
 * Computes one lowercase hex SHA-256 digest over a set of package parts that doesn't depend on the
 * order the parts arrive in. Each part's content is hashed on its own. Its URI, content type,
 * compression option, byte length and that content hash are then appended to the overall hash. An
 * optional callback receives each chunk's byte count, and cancellation is checked per part and per
 * chunk.
 */
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Buffers.Binary;
using System.IO.Packaging;
using System.Security.Cryptography;
using System.Text;
using Zaldaren.IO;

namespace Zaldaren.CloudProjects;

public static class StructureBundleCanonicalHash
{
    public static string Compute(
        IEnumerable<PackagePart> parts,
        CancellationToken cancellationToken
    ) => Compute(parts, onBytesRead: null, cancellationToken);

    public static string Compute(
        IEnumerable<PackagePart> parts,
        Action<int>? onBytesRead,
        CancellationToken cancellationToken
    )
    {
        using IncrementalHash hash = IncrementalHash.CreateHash(HashAlgorithmName.SHA256);

        // Sorting by URI with ordinal comparison fixes the order, whatever the enumeration order
        // or the current culture.
        foreach (
            PackagePart part in parts.OrderBy(p => p.Uri.ToString(), StringComparer.Ordinal)
        )
        {
            cancellationToken.ThrowIfCancellationRequested();

            long length = 0;
            byte[] contentHash;
            using (Stream stream = part.GetStream(FileMode.Open, FileAccess.Read))
            using (IncrementalHash entryHash = IncrementalHash.CreateHash(HashAlgorithmName.SHA256))
            {
                byte[] buffer = new byte[CopyUtilities.DefaultCopyBufferSize];
                int read;
                while ((read = stream.Read(buffer, 0, buffer.Length)) > 0)
                {
                    cancellationToken.ThrowIfCancellationRequested();
                    entryHash.AppendData(buffer, 0, read);
                    length += read;
                    onBytesRead?.Invoke(read);
                }

                contentHash = entryHash.GetHashAndReset();
            }

            byte[] uri = Encoding.UTF8.GetBytes(part.Uri.ToString());
            byte[] contentType = Encoding.UTF8.GetBytes(part.ContentType);

            // Each variable-length field is preceded by its byte count, so URI "ab" with type "c"
            // can't feed the same bytes as URI "a" with type "bc".
            hash.AppendData(BitConverter.GetBytes(uri.Length));
            hash.AppendData(uri);
            hash.AppendData(BitConverter.GetBytes(contentType.Length));
            hash.AppendData(contentType);
            hash.AppendData(BitConverter.GetBytes((int)part.CompressionOption));
            // The length goes in as eight bytes because it is a long, unlike the four-byte int
            // prefixes above.
            hash.AppendData(BitConverter.GetBytes(length));
            hash.AppendData(contentHash);
        }

        cancellationToken.ThrowIfCancellationRequested();
        return Convert.ToHexStringLower(hash.GetHashAndReset());
    }
}
