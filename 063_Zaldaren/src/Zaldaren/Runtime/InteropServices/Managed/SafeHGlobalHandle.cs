/*
 * Owns a block of unmanaged memory from Marshal.AllocHGlobal and frees it with FreeHGlobal when
 * disposed or finalized. Size records the requested byte count. The explicit IntPtr cast hands out
 * the raw pointer for native calls, and that pointer is only usable while this handle has not been
 * released.
 */
namespace Zaldaren.Runtime.InteropServices.Managed
{
    using System;
    using System.Runtime.InteropServices;

    using Microsoft.Win32.SafeHandles;

    public sealed class SafeHGlobalHandle : SafeHandleZeroOrMinusOneIsInvalid
    {
        /// <summary>
        /// Overrides the base rule so only zero is invalid; a pointer of minus one would still be
        /// freed.
        /// </summary>
        public override bool IsInvalid => IntPtr.Zero == this.handle;

        public int Size { get; }

        public SafeHGlobalHandle(int size) : base(true)
        {
            this.Size = size;
            this.SetHandle(Marshal.AllocHGlobal(size));
        }

        private SafeHGlobalHandle() : base(true)
        {
        }

        public static explicit operator IntPtr(SafeHGlobalHandle safeHandle)
        {
            return safeHandle.DangerousGetHandle();
        }

        /// <summary>
        /// Returns a wrapper with a zero pointer and Size 0, which is invalid, so nothing is freed
        /// for it.
        /// </summary>
        public static SafeHGlobalHandle Invalid()
        {
            return new SafeHGlobalHandle();
        }

        protected override bool ReleaseHandle()
        {
            Marshal.FreeHGlobal(this.handle);
            return true;
        }
    }
}
