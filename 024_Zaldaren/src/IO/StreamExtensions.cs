/*
 * Extension methods over Stream for MD5 hashing, copying a whole stream, span-based reads and
 * writes through pooled arrays, reads that keep going until a count is reached, and turning a
 * stream into a byte array. The span overloads hand data to the array-based Stream.Read and Write
 * by renting from ArrayPool<byte>.Shared, copying, and returning the array in a finally block.
 * ReadExactly, ReadAtLeast and ReliableRead all end in ReadAtLeastCore, which loops until the
 * minimum is met and then either throws or returns the short count at end of stream. Several
 * methods seek, so they need a seekable stream. FullCopyTo and the general ToArray path restore
 * the caller's position, while CalculateMd5 leaves the stream at 0.
 */
using System;
using System.Buffers;
using System.IO;
using System.Security.Cryptography;
using System.Threading.Tasks;

namespace Zaldaren.IO
{
    public static class StreamExtensions
    {
        public static string CalculateMd5(this Stream stream)
        {
            // Hashing always starts at the beginning, whatever the current position, so the stream
            // must support seeking.
            stream.Seek(0, SeekOrigin.Begin);
            using MD5 md5 = MD5.Create();
            try
            {
                byte[] hash = md5.ComputeHash(stream);
                // BitConverter yields text like "AB-CD-…"; once the dashes are removed and it is
                // lowercased, a 16-byte MD5 becomes 32 lowercase hex characters.
                return BitConverter.ToString(hash).Replace("-", string.Empty).ToLowerInvariant();
            }
            finally
            {
                // Runs even when hashing throws, and leaves the position at 0 rather than where
                // the caller had it.
                stream.Seek(0, SeekOrigin.Begin);
            }
        }
        public static void FullCopyTo(this Stream sourceStream, Stream targetStream)
        {
            if (targetStream is null)
            {
                throw new ArgumentNullException();
            }

            // Optimize for known MemoryStream instances
            if (sourceStream is MemoryStream ms && ms.TryGetBuffer(out ArraySegment<byte> buffer) && buffer.Array is not null)
            {
                // Writes the stream's full exposed contents no matter what ms.Position is, and
                // leaves ms unmoved.
                targetStream.Write(buffer.Array, buffer.Offset, buffer.Count);
            }
            else
            {
                // Other streams are copied from the start and then returned to the caller's
                // position, so this path needs a seekable source.
                long position = sourceStream.Position;

                sourceStream.Seek(0, SeekOrigin.Begin);
                OptimizedCopyTo(sourceStream, targetStream);
                sourceStream.Seek(position, SeekOrigin.Begin);
            }
        }

        public static void Write(this Stream stream, ReadOnlySpan<byte> buffer)
        {
            // Rent may return a larger array, so only buffer.Length bytes are copied in and
            // written out.
            byte[] rented = ArrayPool<byte>.Shared.Rent(buffer.Length);

            try
            {
                buffer.CopyTo(rented);
                stream.Write(rented, 0, buffer.Length);
            }
            finally
            {
                ArrayPool<byte>.Shared.Return(rented);
            }
        }
        public static void OptimizedCopyTo(this Stream sourceStream, Stream destinationStream)
        {
            if (destinationStream is null)
                throw new ArgumentNullException(nameof(destinationStream));

            if (!destinationStream.CanWrite)
                throw new NotSupportedException(nameof(destinationStream));

            // The loop reads at most DefaultCopyBufferSize bytes even if the rented array is
            // larger, and it copies from the source's current position.
            byte[] buffer = ArrayPool<byte>.Shared.Rent(CopyUtilities.DefaultCopyBufferSize);

            try
            {
                int read;
                // A read of 0 means end of stream and ends the copy.
                while ((read = sourceStream.Read(buffer, 0, CopyUtilities.DefaultCopyBufferSize)) != 0)
                {
                    destinationStream.Write(buffer, 0, read);
                }
            }
            finally
            {
                ArrayPool<byte>.Shared.Return(buffer);
            }
        }

        public static int Read(this Stream stream, Span<byte> buffer)
        {
            byte[] rented = ArrayPool<byte>.Shared.Rent(buffer.Length);

            try
            {
                int read = stream.Read(rented, 0, buffer.Length);
                // The uint cast makes a negative count fail this check as well as one larger than
                // the span.
                if ((uint)read > (uint)buffer.Length)
                {
                    throw new IOException("Stream too long");
                }

                // Only the bytes actually read are copied, and the rest of the caller's span is
                // left untouched.
                new ReadOnlySpan<byte>(rented, 0, read).CopyTo(buffer);
                return read;
            }
            finally
            {
                ArrayPool<byte>.Shared.Return(rented);
            }
        }

        public static int ReadAtLeast(this Stream stream, Span<byte> buffer, int minimumBytes, bool throwOnEndOfStream = true)
        {
            if (minimumBytes < 0)
                throw new ArgumentOutOfRangeException(nameof(minimumBytes), "minimumBytes must be greater than or equal to zero");

            if (buffer.Length < minimumBytes)
                throw new ArgumentOutOfRangeException(nameof(minimumBytes), "buffer must be less than minimumBytes");

            // On success the result is at least minimumBytes and can be up to buffer.Length,
            // because one Read may return more than was still needed. A minimumBytes of 0 returns
            // 0 without reading.
            return ReadAtLeastCore(stream, buffer, minimumBytes, throwOnEndOfStream);
        }

        public static void ReadExactly(this Stream stream, byte[] buffer, int offset, int count)
        {
            if (buffer is null)
                throw new ArgumentNullException(nameof(buffer));

            if (offset < 0)
                throw new ArgumentOutOfRangeException(nameof(offset), "offset must be greater than or equal to zero");

            // The unchecked cast turns a negative count into a huge value, so it fails here too.
            // For example, with a buffer of 10, offset 4 and count 7, 7 > 6 and it throws.
            if (unchecked((uint)count) > buffer.Length - offset)
                throw new ArgumentOutOfRangeException(nameof(offset), "count must not be greater than the available buffer length");

            ReadAtLeastCore(stream, buffer.AsSpan(offset, count), count, true);
        }

        public static void ReadExactly(this Stream stream, Span<byte> buffer)
            => ReadAtLeastCore(stream, buffer, buffer.Length, true);

        private static int ReadAtLeastCore(Stream stream, Span<byte> buffer, int minimumBytes, bool throwOnEndOfStream)
        {
            int totalRead = 0;
            // With a minimum of 8 and reads returning 5 then 3, the total is 8. If the second read
            // returns 0 instead, the call either throws or returns 5.
            while (totalRead < minimumBytes)
            {
                int read = stream.Read(buffer.Slice(totalRead));
                if (read == 0)
                {
                    if (throwOnEndOfStream)
                        throw new EndOfStreamException();
                    return totalRead;
                }

                totalRead += read;
            }

            return totalRead;
        }

        /// <summary>
        /// Never throws at end of stream, and returns fewer than buffer.Length bytes only when the
        /// stream ran out.
        /// </summary>
        public static int ReliableRead(this Stream stream, Span<byte> buffer)
            => stream.ReadAtLeast(buffer, buffer.Length, throwOnEndOfStream: false);

        /// <summary>
        /// AsSpan throws when offset or count fall outside the array.
        /// </summary>
        public static int ReliableRead(this Stream stream, byte[] buffer, int offset, int count)
            => stream.ReliableRead(buffer.AsSpan(offset, count));

        public static byte[] ToArray(this Stream stream)
        {
            // In-memory streams use their own ToArray; MemoryStream.ToArray returns the whole
            // contents regardless of Position.
            if (stream is NativeMemoryStream native)
                return native.ToArray();

            if (stream is MemoryStream mem)
                return mem.ToArray();

            var position = stream.Position;

            stream.Seek(0, SeekOrigin.Begin);
            // Sizes the array from Length, so the stream needs a known length and must support
            // seeking.
            var ret = new byte[stream.Length];
            stream.ReadExactly(ret, 0, ret.Length);

            stream.Seek(position, SeekOrigin.Begin);

            return ret;
        }

        public static async Task<byte[]> ToArrayAsync(this Stream stream)
        {
            if (stream == null)
                throw new ArgumentNullException(nameof(stream));

            // The shortcut applies only at position 0. Otherwise the copy below takes just the
            // bytes from the current position to the end.
            if (stream is MemoryStream mem && mem.Position == 0)
                return mem.ToArray();

            // Presizing to Length avoids regrowth when the stream can seek; for other streams the
            // MemoryStream grows as needed.
            using var readData = new MemoryStream(stream.CanSeek ? (int)stream.Length : 0);

            await stream.CopyToAsync(readData).ConfigureAwait(false);
            return readData.ToArray();
        }
    }
}
