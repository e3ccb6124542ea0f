/*
 * Declares the standard COM IMessageFilter, which COM calls on a single-threaded apartment to
 * accept incoming calls, retry rejected outgoing calls and handle messages that arrive during a
 * call.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Zaldaren
{
    [ComImport]
    [Guid("00000016-0000-0000-C000-000000000046")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IOleMessageFilter
    {
        [MethodImpl(MethodImplOptions.PreserveSig)]
        int HandleInComingCall(int dwCallType, IntPtr hTaskCaller, int dwTickCount, IntPtr lpInterfaceInfo);

        /// <summary>
        /// Returning -1 cancels the call; 0 to 99 retries at once; 100 or more waits that many
        /// milliseconds first.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig)]
        int RetryRejectedCall(IntPtr hTaskCallee, int dwTickCount, int dwRejectType);

        [MethodImpl(MethodImplOptions.PreserveSig)]
        int MessagePending(IntPtr hTaskCallee, int dwTickCount, int dwPendingType);
    }
}
