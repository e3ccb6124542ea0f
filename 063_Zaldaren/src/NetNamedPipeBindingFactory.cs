/*
 * Builds the NetNamedPipeBinding used for named-pipe WCF communication: security mode is None, and
 * both the receive and send timeouts are set to 120 minutes.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.ServiceModel;

[SuppressMessage("Microsoft.Design", "CA1050:DeclareTypesInNamespaces")]
public static class NetNamedPipeBindingFactory
{
    public static NetNamedPipeBinding Create()
    {
        return new NetNamedPipeBinding(NetNamedPipeSecurityMode.None)
        {
            ReceiveTimeout = DefaultBindingPropertyTimeout,
            SendTimeout = DefaultBindingPropertyTimeout
        };
    }

    private static readonly TimeSpan DefaultBindingPropertyTimeout = TimeSpan.FromMinutes(120);
}
