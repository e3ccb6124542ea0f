using System.IO;

namespace Zaldaren.IO;

public static partial class FileHelper
{
    /// <summary>
    /// True when the file exists and carries the read-only attribute.
    /// </summary>
    public static bool IsFileReadOnly(string path) =>
        File.Exists(path) && (File.GetAttributes(path) & FileAttributes.ReadOnly) != 0;

    /// <summary>
    /// True when the file exists and cannot be opened for exclusive reading and writing, because
    /// another process (or another handle) holds it. A read-only file is opened for reading only.
    /// </summary>
    public static bool IsFileInUse(string path)
    {
        if (!File.Exists(path))
        {
            return false;
        }

        var access = IsFileReadOnly(path) ? FileAccess.Read : FileAccess.ReadWrite;
        try
        {
            using (new FileStream(path, FileMode.Open, access, FileShare.None))
            {
                return false;
            }
        }
        catch (IOException)
        {
            return true;
        }
    }
}
