using System.IO;

namespace Zaldaren.IO;

public static partial class FileHelper
{
    /// <summary>True for a non-blank file name that holds none of the characters file names may not hold.</summary>
    public static bool IsLegalName(string name)
    {
        return !string.IsNullOrWhiteSpace(name) && name.IndexOfAny(Path.GetInvalidFileNameChars()) < 0;
    }
}
