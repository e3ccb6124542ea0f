/*
 * Owns a native process handle and closes it with kernel32.CloseHandle on release. The base class
 * treats zero and minus one as invalid, so neither value is ever closed.
 */
namespace Zaldaren.Runtime.InteropServices.Managed
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Security;

    using Microsoft.Win32.SafeHandles;

    [SecurityCritical]
    [SuppressMessage("ReSharper", "All")]
    public sealed class SafeProcessHandle : SafeHandleZeroOrMinusOneIsInvalid
    {
        /// <summary>
        /// Creates a new zero-valued wrapper on every access, and that wrapper is never closed.
        /// </summary>
        internal static SafeProcessHandle InvalidHandle => new SafeProcessHandle(IntPtr.Zero);

        /// <summary>
        /// The private constructor, with ownsHandle true, is there for marshalling into out
        /// parameters.
        /// </summary>
        private SafeProcessHandle() : base(true) { }

        internal SafeProcessHandle(IntPtr handle) : this()
        {
            SetHandle(handle);
        }

        [SecurityCritical]
        protected override bool ReleaseHandle()
        {
            return kernel32.CloseHandle(this.handle);
        }
    }
}
