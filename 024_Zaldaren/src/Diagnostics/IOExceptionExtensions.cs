using System.IO;

namespace Zaldaren.Diagnostics
{
    public static class IOExceptionExtensions
    {
        /// <summary>
        /// Whether the I/O error is a full disk: the Win32 code in the HRESULT's low 16 bits is
        /// ERROR_HANDLE_DISK_FULL (39) or ERROR_DISK_FULL (112).
        /// </summary>
        public static bool IsDiskFull(this IOException exception)
        {
            var code = exception.HResult & 0xFFFF;
            return code is 39 or 112;
        }
    }
}
