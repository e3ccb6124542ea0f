/*
 * Builds the settings for one recorder connection type: a fresh instance name, the upper-cased
 * subscription channel id, the event-log flag and the debug flag. All of them are read once, at
 * construction, from the global Autofac container.
 */
using Zaldaren.Capture.Model;
using Zaldaren.Configuration;
using Zaldaren.Configuration.Subscriptions;
using Zaldaren.Diagnostics;
using Autofac;
using Microsoft.Extensions.Logging;
using System.Diagnostics;

namespace Zaldaren.Capture.Recording;

public sealed class ConnectionArguments : IConnectionArguments
{
    public ConnectionType Type { get; }
    public string InstanceName { get; }
    public string ChannelId { get; }
    public bool AddEventLog { get; }
    public bool IsDebug { get; }

    public DataReceivedEventHandler OnOutputDataReceived { get; } = OnOutputDataReceivedHandler;

    public ConnectionArguments(ConnectionType type)
    {
        Type = type;
        InstanceName = Connection.NewInstanceName(type);
        // ContainerFactoryBase.Container must be built before construction, because Resolve throws
        // for an unregistered service.
        var configuration = ContainerFactoryBase.Container.Resolve<IBuildConfiguration>();
        var streamDeck = ContainerFactoryBase.Container.Resolve<ISubscriptionChannelInformation>();
        ChannelId = streamDeck.RawChannelId.ToUpperInvariant();
        AddEventLog = ApplicationLog.ShouldAddEventLog(streamDeck);
        IsDebug = configuration.IsDebug;
    }

    static void OnOutputDataReceivedHandler(object sender, DataReceivedEventArgs e)
    {
        // Blank output lines are dropped, including the null Data sent when the output stream
        // closes.
        if (string.IsNullOrWhiteSpace(e.Data))
        {
            return;
        }

        Loggers.Capture.LogInformation(
            "{RecorderOutput}",
            e.Data);
    }
}
