/*
 * Creates a memory device context compatible with a given one and releases it with DeleteDC when
 * disposed.
 */
using System;

namespace Zaldaren.Text.Platform
{
    internal sealed class CompatibleDC : IDisposable
    {
        private readonly IntPtr handle;

        internal CompatibleDC(IntPtr hdc)
        {
            handle = NativeMethods.CreateCompatibleDC(hdc);
        }

        internal IntPtr Handle
        {
            get { return handle; }
        }

        public void Dispose()
        {
            NativeMethods.DeleteDC(handle);
        }
    }
}
