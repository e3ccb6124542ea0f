/*
 * Builds StreamWriterWrapper instances either over a newly created file or over a stream the
 * caller supplies.
 */
using System.IO;

namespace Zaldaren.IO
{
    public sealed class StreamWriterFactory : IStreamWriterFactory
    {
        public IStreamWriter CreateStreamWriter(string outputPath)
        {
            // FileMode.Create overwrites any existing file at the path.
            return new StreamWriterWrapper(new FileStream(outputPath, FileMode.Create));
        }

        public IStreamWriter CreateStreamWriter(Stream stream)
        {
            // The wrapper disposes this stream when it is itself disposed.
            return new StreamWriterWrapper(stream);
        }
    }
}
