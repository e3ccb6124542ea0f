/*
 * Builds named pipe client and server streams that share one pipe name: a prefix chosen by
 * deployment type or subscription channel, followed by the machine name. The server stream gets
 * Windows access rules, except on Unix, where it is created without them.
 */
using System;
using System.IO.Pipes;
using System.Security.AccessControl;
using System.Security.Principal;
using Zaldaren.Configuration.Subscriptions;

namespace Zaldaren.ThreeSixty.Model.InstallerService.Internal;

internal class NamedPipeStreamFactory : INamedPipeStreamFactory
{
    private readonly string instanceName;

    public NamedPipeStreamFactory(IInstallerServiceConfiguration installerServiceConfiguration, ISubscriptionChannelInformation subscriptionChannelInformation)
    {
        // A bundled install uses one fixed prefix whatever the channel; otherwise the channel id
        // is lowercased first, so "Beta" matches "beta", and any unlisted id throws
        // NotSupportedException.
        var prefix = installerServiceConfiguration.IsBundledWithThreeSixtyApp
            ? "5727A2763C4342708B0B63C97EA3546F"
            : subscriptionChannelInformation.RawChannelId.ToLowerInvariant() switch
            {
                "local" => "0D17BA1924E5483B9E52E7B93177D746",
                "canary" => "5CAC676E10CE4407B2BC1B26C0A84983",
                "dev" => "AE9A16A0E0A14A5FAECBED78EF2E87AC",
                "beta" => "53F4FB4084FE490BA8DBD8176EB211F2",
                "stable" => "3EF8F2AE253A4EC69D0E8F1C13CC5396",
                _ => throw new NotSupportedException(),
            };

        // Appending the machine name keeps the pipe name specific to this host.
        instanceName = prefix + Environment.MachineName;
    }

    /// <summary>
    /// "." targets the local machine, using the same name the server stream listens on.
    /// </summary>
    public NamedPipeClientStream CreateClientStream() => new(".", instanceName, PipeDirection.InOut, PipeOptions.Asynchronous);

    public NamedPipeServerStream CreateServerStream()
    {
        // Under Mono the pipe is a Unix domain socket, which takes no Windows access rules (and
        // Mono's WindowsIdentity has no owner to give them).
        if (Environment.OSVersion.Platform == PlatformID.Unix)
        {
            // -1 allows as many server instances as the system permits.
            return new(instanceName, PipeDirection.InOut, -1, PipeTransmissionMode.Byte, PipeOptions.Asynchronous);
        }

        var security = new PipeSecurity();

        // Allow everyone to connect to the pipe
        security.SetAccessRule(new(new SecurityIdentifier(WellKnownSidType.WorldSid, null), PipeAccessRights.ReadWrite, AccessControlType.Allow));

        // But make the current user the owner and give it unimpeded access.
        using var identity = WindowsIdentity.GetCurrent();
        // The current user becomes the owner and also gets full control, on top of the read/write
        // rule for everyone.
        var user = identity.Owner;
        security.AddAccessRule(new(user!, PipeAccessRights.FullControl, AccessControlType.Allow));
        security.SetOwner(user!);

        // Buffer sizes of 0 leave buffering to the system defaults.
        return new(instanceName, PipeDirection.InOut, -1, PipeTransmissionMode.Byte, PipeOptions.Asynchronous, 0, 0, security);
    }
}
