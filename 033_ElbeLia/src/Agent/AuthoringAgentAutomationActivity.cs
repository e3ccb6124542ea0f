using System;
using System.Threading;

namespace ElbeLia.Agent;

/// <summary>
/// Keeps track of an agent automating the program: the clients connected through the named pipe
/// and the time of the last operation or snapshot an agent asked for.
/// </summary>
internal static class AuthoringAgentAutomationActivity
{
    private static int connectedPipeClients;
    private static long lastActivityTicks;

    /// <summary>The number of agent clients connected through the named pipe.</summary>
    public static int ConnectedPipeClients => Volatile.Read(ref connectedPipeClients);

    /// <summary>When an agent last asked for an operation or a snapshot (UTC); null before the first.</summary>
    public static DateTime? LastActivityUtc
    {
        get
        {
            long ticks = Interlocked.Read(ref lastActivityTicks);
            return ticks == 0 ? null : new DateTime(ticks, DateTimeKind.Utc);
        }
    }

    public static void RecordActivity()
    {
        Interlocked.Exchange(ref lastActivityTicks, DateTime.UtcNow.Ticks);
    }

    public static void OnPipeClientConnected()
    {
        Interlocked.Increment(ref connectedPipeClients);
        RecordActivity();
    }

    public static void OnPipeClientDisconnected()
    {
        Interlocked.Decrement(ref connectedPipeClients);
    }
}
