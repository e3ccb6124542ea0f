using System.IO;

namespace Zaldaren.ThreeSixty.Core.Internal.Review
{
    /// <summary>
    /// The checksum of a file's contents, as the checksum calculator gives it for a stream.
    /// </summary>
    internal static class FileChecksumCalculator
    {
        public static string GetChecksum(string filePath)
        {
            using (var stream = File.OpenRead(filePath))
            {
                return new ChecksumCalculator().Calculate(stream);
            }
        }
    }
}
