using System.IO;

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
    }
}
