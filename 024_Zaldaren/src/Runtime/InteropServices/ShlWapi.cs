using System.Runtime.InteropServices;
using System.Text;

namespace Zaldaren.Runtime.InteropServices;

/// <summary>The shell light-weight utility entry points the code calls (Windows shlwapi.dll).</summary>
public static class ShlWapi
{
    [DllImport("shlwapi.dll", CharSet = CharSet.Auto)]
    public static extern bool PathCompactPathEx(StringBuilder pszOut, string pszSrc, int cchMax, int dwFlags);

    [DllImport("shlwapi.dll", CharSet = CharSet.Unicode, EntryPoint = "StrFormatByteSizeW")]
    private static extern System.IntPtr StrFormatByteSize(long qdw, StringBuilder pszBuf, int cchBuf);

    /// <summary>A byte count as the shell shows it (e.g. "1.20 MB").</summary>
    public static string StrFormatByteSize(long numberOfBytes)
    {
        var buffer = new StringBuilder(32);
        StrFormatByteSize(numberOfBytes, buffer, buffer.Capacity);
        return buffer.ToString();
    }
}
