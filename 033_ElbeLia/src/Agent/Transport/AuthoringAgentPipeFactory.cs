/*
 * Creates the server end of the agent's named pipe: a bidirectional, asynchronous byte-mode stream
 * whose access list has a single rule giving the current Windows user's SID full control.
 */
using System.IO.Pipes;
using System.Security.AccessControl;
using System.Security.Principal;
using System;

namespace ElbeLia.Agent.Transport;

internal static class AuthoringAgentPipeFactory
{
    internal static NamedPipeServerStream CreateServerStream(string pipeName)
    {
        var acl = new PipeSecurity();
        using var identity = WindowsIdentity.GetCurrent();
        // Without a user SID no access rule can be built, so pipe creation fails with
        // InvalidOperationException.
        var currentUser = identity.User ??
                          throw new InvalidOperationException("Current Windows identity has no user SID.");
        acl.SetAccessRule(new PipeAccessRule(currentUser, PipeAccessRights.FullControl, AccessControlType.Allow));

        // MaxAllowedServerInstances lets the accept loop open a fresh instance for each client
        // while earlier ones stay connected.
        return new NamedPipeServerStream(
            pipeName,
            PipeDirection.InOut,
            NamedPipeServerStream.MaxAllowedServerInstances,
            PipeTransmissionMode.Byte,
            PipeOptions.Asynchronous,
            0,
            0,
            acl);
    }
}
