/*
 * Declares P/Invoke entry points for GDI device contexts, objects and enhanced metafiles, and for
 * Uniscribe font caching and string analysis. The wrapper classes call these functions and own the
 * handles they return. SuppressUnmanagedCodeSecurity skips the per-call stack walk for unmanaged
 * code permission.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;

namespace Zaldaren.Text.Platform
{
    [SuppressUnmanagedCodeSecurity]
    internal static class NativeMethods
    {
        /// <summary>
        /// SetLastError on the GDI imports lets callers read the Win32 error through
        /// Marshal.GetLastWin32Error after a call fails.
        /// </summary>
        [DllImport("gdi32.dll", SetLastError = true)]
        internal static extern IntPtr CreateCompatibleDC(IntPtr hdc);

        [DllImport("gdi32.dll", SetLastError = true)]
        internal static extern int DeleteDC(IntPtr hdc);

        [DllImport("gdi32.dll", SetLastError = true)]
        internal static extern int DeleteObject(IntPtr handle);

        [DllImport("gdi32.dll", SetLastError = true)]
        internal static extern IntPtr CreateSolidBrush(uint color);

        [DllImport("gdi32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        internal static extern IntPtr CreateEnhMetaFileW(IntPtr hdc, string fileName, IntPtr bounds, string description);

        [DllImport("gdi32.dll", SetLastError = true)]
        internal static extern IntPtr CloseEnhMetaFile(IntPtr hdc);

        [DllImport("gdi32.dll", SetLastError = true)]
        internal static extern int DeleteEnhMetaFile(IntPtr metafile);

        /// <summary>
        /// The Uniscribe imports return HRESULTs, negative on failure, so none requests
        /// SetLastError. The cache is passed by reference so Uniscribe can fill or clear the
        /// caller's handle.
        /// </summary>
        [DllImport("usp10.dll")]
        internal static extern int ScriptFreeCache(ref IntPtr cache);

        /// <summary>
        /// The text is a raw pointer to UTF-16 characters. The analysis comes back as an opaque
        /// handle that is later released with ScriptStringFree.
        /// </summary>
        [DllImport("usp10.dll")]
        internal static extern int ScriptStringAnalyse(IntPtr hdc, IntPtr text, int charCount, int glyphCount, int charset, uint flags, int requiredWidth, IntPtr control, IntPtr state, IntPtr dx, IntPtr tabDef, IntPtr inClass, out IntPtr analysis);

        [DllImport("usp10.dll")]
        internal static extern int ScriptStringFree(ref IntPtr analysis);

        /// <summary>
        /// The caller must set cBytes to the structure size before this call.
        /// </summary>
        [DllImport("usp10.dll")]
        internal static extern int ScriptGetFontProperties(IntPtr hdc, ref IntPtr cache, ref SCRIPT_FONTPROPERTIES properties);
    }
}
