/*
 * Runs Uniscribe analysis over a text buffer for a device context, throws on a failing HRESULT,
 * and frees the analysis handle on dispose.
 */
using System;
using System.Runtime.InteropServices;

namespace Zaldaren.Text.Platform
{
    internal sealed class StringAnalysis : IDisposable
    {
        private IntPtr analysis;

        internal StringAnalysis(IntPtr hdc, IntPtr text, int charCount, uint flags)
        {
            // Charset -1 marks the text as Unicode. The optional inputs are all null, and the
            // required width is zero.
            int result = NativeMethods.ScriptStringAnalyse(hdc, text, charCount, 0, -1, flags, 0, IntPtr.Zero, IntPtr.Zero, IntPtr.Zero, IntPtr.Zero, IntPtr.Zero, out analysis);
            if (result < 0)
            {
                Marshal.ThrowExceptionForHR(result);
            }
        }

        public void Dispose()
        {
            NativeMethods.ScriptStringFree(ref analysis);
        }
    }
}
