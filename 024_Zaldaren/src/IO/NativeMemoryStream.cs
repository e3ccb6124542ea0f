using System;
using System.IO;
using System.Runtime.InteropServices;

namespace Zaldaren.IO
{
    /// <summary>
    /// The memory stream the code uses for in-memory buffers (images, SWF chunks, downloads).
    /// </summary>
    public class NativeMemoryStream : MemoryStream
    {
        public NativeMemoryStream()
        {
        }

        public NativeMemoryStream(uint capacity)
            : base(checked((int)capacity))
        {
        }

        public NativeMemoryStream(byte[] buffer)
            : base(buffer)
        {
        }

        public NativeMemoryStream(byte[] buffer, bool writable)
            : base(buffer, writable)
        {
        }

        /// <summary>
        /// A new stream holding the rest of the given stream, positioned at its start.
        /// </summary>
        public static NativeMemoryStream CopyFrom(Stream source)
        {
            var copy = new NativeMemoryStream();
            source.CopyTo(copy);
            copy.Position = 0;
            return copy;
        }
        private GCHandle pinned;

        /// <summary>
        /// The address of the stream's bytes. The buffer is pinned until the stream is disposed
        /// (or grows into a new buffer, which the next conversion pins instead).
        /// </summary>
        public static explicit operator IntPtr(NativeMemoryStream stream)
        {
            var buffer = stream.GetBuffer();
            if (!stream.pinned.IsAllocated || !ReferenceEquals(stream.pinned.Target, buffer))
            {
                if (stream.pinned.IsAllocated)
                    stream.pinned.Free();
                stream.pinned = GCHandle.Alloc(buffer, GCHandleType.Pinned);
            }
            return stream.pinned.AddrOfPinnedObject();
        }

        protected override void Dispose(bool disposing)
        {
            if (pinned.IsAllocated)
                pinned.Free();
            base.Dispose(disposing);
        }
    }
}
