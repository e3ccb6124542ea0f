/*
 * Creates IStreamReader instances for a file path, with or without an explicit text Encoding.
 */
namespace Zaldaren.IO
{
    using Doubles.IO;
    using System.Text;

    public interface IStreamReaderFactory
    {
        IStreamReader CreateStreamReader(string inputPath);
        IStreamReader CreateStreamReader(string inputPath, Encoding encoding);
    }
}
