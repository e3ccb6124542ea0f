using System.Runtime.InteropServices;
using System.Text;

namespace Zaldaren.Runtime.InteropServices;

/// <summary>The shell light-weight utility entry points the code calls (Windows shlwapi.dll).</summary>
public static class ShlWapi
{
    [DllImport("shlwapi.dll", CharSet = CharSet.Auto)]
    public static extern bool PathCompactPathEx(StringBuilder pszOut, string pszSrc, int cchMax, int dwFlags);
}
