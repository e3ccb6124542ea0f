namespace Zaldaren.Watchdog.Inspection;

/// <summary>
/// Process-wide runtime counters read with the stacks; each is null when it could not be read.
/// </summary>
internal sealed record RuntimeVitals
{
    public int? ThreadCount { get; init; }

    public int? ThreadPoolWorkerCount { get; init; }

    public long? ThreadPoolQueueLength { get; init; }

    public bool? IsThreadPoolStarved { get; init; }

    public bool? IsGcInProgress { get; init; }

    public long? GcHeapBytes { get; init; }

    public int? FinalizerQueueLength { get; init; }

    /// <summary>True when at least one counter was read.</summary>
    public bool HasAnyValue =>
        ThreadCount is not null
        || ThreadPoolWorkerCount is not null
        || ThreadPoolQueueLength is not null
        || IsThreadPoolStarved is not null
        || IsGcInProgress is not null
        || GcHeapBytes is not null
        || FinalizerQueueLength is not null;
}
