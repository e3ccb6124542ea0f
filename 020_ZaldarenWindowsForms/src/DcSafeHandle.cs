using System;
using Microsoft.Win32.SafeHandles;
using Zaldaren.Runtime.InteropServices;

namespace Zaldaren.Windows.Forms
{
    /// <summary>
    /// Owns a device context made with CreateCompatibleDC and deletes it when released.
    /// </summary>
    internal sealed class DcSafeHandle : SafeHandleZeroOrMinusOneIsInvalid
    {
        public DcSafeHandle(IntPtr hdc) : base(true)
        {
            SetHandle(hdc);
        }

        protected override bool ReleaseHandle() => gdi32.DeleteDC(handle);
    }
}
