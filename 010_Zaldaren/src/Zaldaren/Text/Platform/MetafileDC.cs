/*
 * Records drawing into an in-memory enhanced metafile. MetafileDC opens the recording device
 * context, and Metafile takes over the finished metafile by closing that context. Close marks the
 * context closed, so the context's Dispose no longer closes and deletes the metafile itself. From
 * then on, the Metafile wrapper deletes it.
 */
using System;
using System.Runtime.InteropServices;

namespace Zaldaren.Text.Platform
{
    internal sealed class MetafileDC : IDisposable
    {
        private const int E_FAIL = unchecked((int)0x80004005);

        private readonly IntPtr handle;

        private bool closed;

        internal MetafileDC(IntPtr hdc)
        {
            // A null file name and null bounds ask GDI for a memory metafile sized to what is
            // drawn, using hdc as the reference device.
            handle = NativeMethods.CreateEnhMetaFileW(hdc, null, IntPtr.Zero, null);
            if (handle == IntPtr.Zero)
            {
                // A zero handle is reported as the generic E_FAIL HRESULT.
                Marshal.ThrowExceptionForHR(E_FAIL);
            }
        }

        internal IntPtr Handle
        {
            get { return handle; }
        }

        internal IntPtr Close()
        {
            closed = true;
            return NativeMethods.CloseEnhMetaFile(handle);
        }

        public void Dispose()
        {
            if (handle != IntPtr.Zero && !closed)
            {
                NativeMethods.DeleteEnhMetaFile(NativeMethods.CloseEnhMetaFile(handle));
            }
        }
    }

    internal sealed class Metafile : IDisposable
    {
        private readonly IntPtr handle;

        internal Metafile(MetafileDC dc)
        {
            handle = dc.Close();
        }

        public void Dispose()
        {
            NativeMethods.DeleteEnhMetaFile(handle);
        }
    }
}
