using System;
using System.Collections.Concurrent;

namespace Zaldaren.Threading;

/// <summary>
/// The program's named task servers: each name has one worker that runs its tasks one after
/// another, away from the calling thread.
/// </summary>
public static class TaskServer
{
    public const string DefaultInstanceName = "Default";

    private static readonly ConcurrentDictionary<string, AsyncTaskWorker> instances = new(StringComparer.Ordinal);

    /// <summary>
    /// The worker of the given name, made on first use; a background worker does not keep the
    /// process alive.
    /// </summary>
    public static AsyncTaskWorker GetInstance(string name, bool isBackground = true)
        => instances.GetOrAdd(name ?? DefaultInstanceName, key => new AsyncTaskWorker(key, isBackground));
}
