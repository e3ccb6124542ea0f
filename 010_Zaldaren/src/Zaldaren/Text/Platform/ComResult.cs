/*
 * Converts a negative HRESULT into a thrown exception. Zero and positive codes return silently.
 */
using System.Runtime.InteropServices;

namespace Zaldaren.Text.Platform
{
    internal static class ComResult
    {
        internal static void ThrowIfFailed(int result)
        {
            if (result < 0)
            {
                Marshal.ThrowExceptionForHR(result);
            }
        }
    }
}
