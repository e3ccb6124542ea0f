using System.IO;
using System.Text;

namespace Zaldaren.IO
{
    /// <summary>
    /// Guesses the encoding of a text file (a byte order mark first, else UTF.Unknown's detection
    /// of its bytes); a file whose encoding cannot be told is read as UTF-8.
    /// </summary>
    public static class CharsetDetector
    {
        public static Encoding DetectFileEncoding(string path)
        {
            var result = UtfUnknown.CharsetDetector.DetectFromFile(path);
            return result?.Detected?.Encoding ?? Encoding.UTF8;
        }
    }
}
