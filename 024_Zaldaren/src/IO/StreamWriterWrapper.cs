/*
 * Adapts StreamWriter to IStreamWriter, writing UTF-8 text into a stream that the wrapper then
 * owns and disposes.
 */
using System.IO;
using System.Text;

namespace Zaldaren.IO
{
    public sealed class StreamWriterWrapper : IStreamWriter
    {
        private readonly StreamWriter streamWriter;
        private readonly Stream stream;

        public StreamWriterWrapper(Stream stream)
        {
            this.stream = stream;
            // Encoding.UTF8 carries a byte-order-mark preamble, which StreamWriter may write at
            // the start of the output.
            this.streamWriter = new StreamWriter(stream, Encoding.UTF8);
        }

        public void Dispose()
        {
            this.streamWriter.Dispose();
            // The writer is disposed first so its buffered text is flushed before the stream is
            // released.
            this.stream.Dispose();
        }

        public void WriteLine()
        {
            this.streamWriter.WriteLine();
        }

        public void WriteLine(string value)
        {
            this.streamWriter.WriteLine(value);
        }

        public void Flush()
        {
            // Without Flush, text can remain buffered inside the writer until Dispose.
            this.streamWriter.Flush();
        }
    }
}
