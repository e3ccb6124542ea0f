namespace Zaldaren.IO
{
    using System.IO;

    /// <summary>
    /// A Factory Interface for creating IStreamWriter objects. 
    /// </summary>
    public interface IStreamWriterFactory
    {
        IStreamWriter CreateStreamWriter(string outputPath);
        /// <summary>
        /// Creates a writer over an existing stream.
        /// </summary>
        IStreamWriter CreateStreamWriter(Stream stream);
    }
}
