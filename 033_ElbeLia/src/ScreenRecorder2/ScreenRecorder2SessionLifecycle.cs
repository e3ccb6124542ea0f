/*
 * Counts session generations with interlocked operations: BeginSession clears the cleanup flag,
 * TryBeginCleanup succeeds once per session, CompleteCleanup advances the generation.
 */
using System.Threading;
namespace ElbeLia.ScreenRecorder2;

internal sealed class ScreenRecorder2SessionLifecycle
{
    private int cleanupStarted;
    private int sessionGeneration;

    /// <summary>
    /// Compare-exchange with equal values is an atomic read.
    /// </summary>
    public int CurrentGeneration => Interlocked.CompareExchange(ref sessionGeneration, 0, 0);

    public int BeginSession()
    {
        Interlocked.Exchange(ref cleanupStarted, 0);
        return Interlocked.Increment(ref sessionGeneration);
    }

    public bool IsCurrentGeneration(int generation) => CurrentGeneration == generation;

    public bool TryBeginCleanup() => Interlocked.Exchange(ref cleanupStarted, 1) == 0;

    public void CompleteCleanup() => Interlocked.Increment(ref sessionGeneration);
}
