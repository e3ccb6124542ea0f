/*
 * Creates IStreamReader instances by wrapping a StreamReader opened on a file path, with a given
 * encoding or with StreamReader's default one.
 */
using System.IO;
using System.Text;
using Zaldaren.Doubles.IO;

namespace Zaldaren.IO
{
    public sealed class StreamReaderFactory : IStreamReaderFactory
    {
        public IStreamReader CreateStreamReader(string inputPath)
        {
            return new StreamReaderWrapper(new StreamReader(inputPath));
        }

        public IStreamReader CreateStreamReader(string inputPath, Encoding encoding)
        {
            // A null encoding falls back to the path-only overload rather than passing null on to
            // StreamReader.
            if (encoding is not null)
            {
                // Encoding for the stream reader was specified
                IStreamReader reader = new StreamReaderWrapper(new StreamReader(inputPath, encoding));
                return reader;
            }

            // Delegate to simple create method
            return CreateStreamReader(inputPath);
        }
    }
}
