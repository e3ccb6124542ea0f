using System.IO;
using System.Linq;

namespace Zaldaren.IO;

public static partial class FileHelper
{
    /// <summary>The name without the characters that file names may not hold (null stays null).</summary>
    public static string StripInvalidChars(string name)
    {
        if (name == null)
        {
            return null;
        }

        char[] invalid = Path.GetInvalidFileNameChars();
        return new string(name.Where(c => !invalid.Contains(c)).ToArray());
    }
}
