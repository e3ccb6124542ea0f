using System.IO.Pipes;
using System.Security.Principal;

namespace ElbeLia.ScreenRecorder2;

/// <summary>
/// Builds the server end of the recorder pipe with an ACL that grants access to one SID only.
/// </summary>
internal static class ScreenRecorder2PipeFactory
{
    internal static NamedPipeServerStream CreateServerStream(string pipeName)
    {
        var pipeSecurity = new PipeSecurity();
        using (var identity = WindowsIdentity.GetCurrent())
        {
            // A process token has no user SID in rare cases; the fallback is the token's owner SID,
            // and with neither the pipe is not created.
            var currentSid = identity.User ?? identity.Owner
                ?? throw new System.InvalidOperationException("The process token has no user or owner SID.");

            // SetAccessRule replaces any rule for the same SID, so a single full-control allow
            // entry is the whole ACL.
            pipeSecurity.SetAccessRule(new PipeAccessRule(
                currentSid,
                PipeAccessRights.FullControl,
                System.Security.AccessControl.AccessControlType.Allow));

            // The ACL is applied at creation, so no window exists in which the pipe has default
            // security. Zero buffer sizes leave sizing to the system.
            return new NamedPipeServerStream(
                pipeName,
                PipeDirection.InOut,
                NamedPipeServerStream.MaxAllowedServerInstances,
                PipeTransmissionMode.Byte,
                PipeOptions.Asynchronous,
                0,
                0,
                pipeSecurity);
        }
    }
}
