using System;
using System.IO;

namespace Zaldaren.IO {
    internal static class StreamUtilities
    {
        /// <summary>
        /// Verifies arguments passed to the stream read methods.
        /// </summary>
        internal static void VerifyStreamReadArgs(Stream stream, byte[] buffer, int offset, int count)
        {
            // Null checks come first because the CanRead check dereferences the stream.
            if ((stream == null) || (buffer == null))
            {
                throw new ArgumentNullException(stream == null ? "stream" : "buffer");
            }

            if (!stream.CanRead)
            {
                throw new NotSupportedException("Cannot read from the stream");
            }

            if (count < 0)
            {
                throw new ArgumentOutOfRangeException("count");
            }

            if (offset < 0)
            {
                throw new ArgumentOutOfRangeException("offset");
            }

            // The checked addition throws OverflowException instead of wrapping. For example,
            // count int.MaxValue with offset 1.
            if (checked(count + offset) > buffer.Length)
            {
                throw new ArgumentException("Not enough space in buffer");
            }
        }

        /// <summary>
        /// Verifies arguments passed to the stream write methods.
        /// </summary>
        internal static void VerifyStreamWriteArgs(Stream stream, byte[] buffer, int offset, int count)
        {
            if ((stream == null) || (buffer == null))
            {
                throw new ArgumentNullException(stream == null ? "stream" : "buffer");
            }

            if (!stream.CanWrite)
            {
                throw new NotSupportedException("Cannot write to the stream");
            }

            if (count < 0)
            {
                throw new ArgumentOutOfRangeException("count");
            }

            if (offset < 0)
            {
                throw new ArgumentOutOfRangeException("offset");
            }

            if (checked(count + offset) > buffer.Length)
            {
                throw new ArgumentException("Not enough space in buffer");
            }
        }

        /// <summary>
        /// This is a code helper method that calculates the overlap between two ranges
        /// </summary>
        /// <param name="offset1">the offset of the first range</param>
        /// <param name="size1">the size of the first range</param>
        /// <param name="offset2">the offset of the second range</param>
        /// <param name="size2">the size of the second range</param>
        /// <param name="overlapOffset">(out) the offset that the ranges overlap</param>
        /// <param name="overlapSize">(out) the size of overlap</param>
        internal static void CalculateOverlap(long offset1, long size1, long offset2, long size2, out long overlapOffset, out long overlapSize)
        {
            // Example: ranges (0,10) and (5,10) give offset 5 and size 5. Disjoint ranges (0,5)
            // and (10,5) give offset 10, and the size of -5 is clamped to 0.
            overlapOffset = Math.Max(offset1, offset2);
            overlapSize = checked(Math.Min(offset1 + size1, offset2 + size2) - overlapOffset);
            if (overlapSize < 0)
            {
                overlapSize = 0;
            }
        }

        /// <summary>
        /// Copy a number of bytes from one stream to another.
        /// </summary>
        /// <param name="sourceStream">The source stream to copy data from.</param>
        /// <param name="targetStream">The target stream to copy data to.</param>
        /// <param name="bytesToCopy">The number of bytes to copy.</param>
        /// <param name="bufferSize">The maximum size of the buffer to use.</param>
        /// <returns>The number of bytes actually copied.</returns>
        internal static long CopyStream(Stream sourceStream, Stream targetStream, long bytesToCopy, int bufferSize)
        {
            // Stops early when the source ends, so the return value can be less than bytesToCopy.
            // A fresh buffer is allocated on every call.
            if ((sourceStream == null) || (targetStream == null))
            {
                throw new ArgumentNullException(sourceStream == null ? "sourceStream" : "targetStream");
            }

            if (bytesToCopy < 0)
            {
                throw new ArgumentOutOfRangeException("bytesToCopy");
            }

            if (bufferSize <= 0)
            {
                throw new ArgumentOutOfRangeException("bufferSize");
            }

            var buffer = new byte[bufferSize];
            var bytesLeft = bytesToCopy;
            while (bytesLeft > 0)
            {
                // The int cast cannot overflow because the value is at most bufferSize.
                int read = sourceStream.Read(buffer, 0, (int)Math.Min(bufferSize, bytesLeft));
                if (read == 0)
                {
                    break;
                }

                targetStream.Write(buffer, 0, read);
                bytesLeft -= read;
            }

            // Flushes even when nothing was copied.
            targetStream.Flush();
            return bytesToCopy - bytesLeft;
        }

        /// <summary>
        /// Create a kind of memory stream that uses temporary files for storage.
        /// </summary>
        /// <param name="retryCount">The number of times to retry before throwing IOException.</param>
        /// <param name="fileName">Returns the name of the file used.</param>
        /// <returns>The created stream.</returns>
        internal static Stream CreateStorageStream(int retryCount, out string fileName)
        {
            // A retryCount of 0 skips the loop and returns null with fileName null. Only
            // IOException is retried, and other exceptions propagate at once.
            if ((retryCount < 0) || (retryCount > 100))
            {
                throw new ArgumentOutOfRangeException("retryCount");
            }

            Stream stream = null;
            fileName = null;
            while (retryCount > 0)
            {
                try
                {
                    string path = System.IO.Path.GetTempFileName();
                    // Only the file name is returned, not the full path.
                    fileName = System.IO.Path.GetFileName(path);
                    stream = new SparseMemoryStorageStream(path);
                }
                catch (IOException)
                {
                    retryCount--;
                    if (retryCount <= 0)
                    {
                        // we have tried enough
                        throw;
                    }

                    // retry because the temp file could have been temporarily inaccessible, for example during a virus scan
                    continue;
                }
                break;
            }

            return stream;
        }

        /// <summary>
        /// FileMode.Create truncates the file that GetTempFileName made. FileShare.None keeps other
        /// handles out while it is open.
        /// </summary>
        private sealed class SparseMemoryStorageStream : FileStream
        {
            private readonly string path;

            public SparseMemoryStorageStream(string path)
                : base(path, FileMode.Create, FileAccess.ReadWrite, FileShare.None)
            {
                this.path = path;
            }

            /// <summary>
            /// The handle must be closed before the delete, since it was opened with
            /// FileShare.None. Delete failures are swallowed so that Close and Dispose never throw.
            /// Dispose reaches this through Stream.Close.
            /// </summary>
            public override void Close() {
                base.Close();
                try {
                    if (File.Exists(this.path)) {
                        File.Delete(this.path);
                    }
                } catch (Exception) {
                }
            }
        }
    }
}
