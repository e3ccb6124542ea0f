using System.IO;

namespace Zaldaren.Windows.Forms
{
    /// <summary>
    /// Defines the contract for all classes that provide this service.
    /// </summary>
    public interface IUnzipOperation
    {
        /// <summary>
        /// Unzips the file stream provided
        /// </summary>
        /// <param name="zipStream"></param>
        /// <returns>the location of the produced unziped files.</returns>
        string Unzip(Stream zipStream);
    }
}
