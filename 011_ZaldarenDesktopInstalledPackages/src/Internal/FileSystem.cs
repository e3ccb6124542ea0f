/*
 * Passes each IFileSystem call straight to System.IO; GetTempFileName creates an empty, uniquely
 * named file and returns its path.
 */
using System.IO;

namespace Zaldaren.Desktop.InstalledPackages.Internal
{
    internal sealed class FileSystem : IFileSystem
    {
        public bool FileExists(string filePath)
        {
            return File.Exists(filePath);
        }

        public string GetTempFileName()
        {
            return Path.GetTempFileName();
        }

        public void WriteAllText(string filePath, string contents)
        {
            File.WriteAllText(filePath, contents);
        }
    }
}
