/*
 * Wraps a Win32 access-token handle in a SafeHandle so the runtime closes it through
 * kernel32.CloseHandle when it is disposed or finalized. Both zero and minus one count as invalid,
 * and SafeHandle skips ReleaseHandle for invalid handles, so those values are never passed to
 * CloseHandle.
 */
namespace Zaldaren.Runtime.InteropServices.Managed
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.InteropServices;
    using System.Security;

    [SuppressMessage("ReSharper", "All")]
    public sealed class SafeAccessTokenHandle : SafeHandle
    {
        /// <summary>
        /// The private parameterless constructor passes ownsHandle true, which lets P/Invoke
        /// marshalling create instances for out parameters that it then owns and releases.
        /// </summary>
        private SafeAccessTokenHandle() : base(IntPtr.Zero, true) { }

        public SafeAccessTokenHandle(IntPtr handle) : this()
        {
            SetHandle(handle);
        }

        /// <summary>
        /// Each access builds a new wrapper around zero, which is invalid and so is never closed.
        /// </summary>
        public static SafeAccessTokenHandle InvalidHandle
        {
            [SecurityCritical]
            get { return new SafeAccessTokenHandle(IntPtr.Zero); }
        }

        public override bool IsInvalid
        {
            [SecurityCritical]
            get { return handle == IntPtr.Zero || handle == new IntPtr(-1); }
        }

        [SecurityCritical]
        protected override bool ReleaseHandle()
        {
            return kernel32.CloseHandle(handle);
        }
    }
}
