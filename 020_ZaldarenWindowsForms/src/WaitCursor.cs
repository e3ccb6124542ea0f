/*
 * Shows the application-wide wait cursor while any WaitCursor is undisposed, using a shared
 * reference count under one lock. The first instance starts timing and, in about one case in ten,
 * records a stack trace for each nested instance. When the last one is disposed, waits over one
 * second are sent to analytics with their duration and any recorded traces.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using static Zaldaren.Instances;

namespace Zaldaren.Windows.Forms;

public sealed class WaitCursor : IDisposable
{
    private static readonly object StateLock = new();
    private static readonly List<string> StackTraces = [];
    private static readonly Random StackTraceSampler = new();
    private static readonly System.Diagnostics.Stopwatch Stopwatch = new();
    /// <summary>
    /// Next(10) returns 0 with probability 1 in 10, which decides sampling for a whole busy period.
    /// </summary>
    private const int StackTraceSamplingDenominator = 10;
    private static bool isCapturingStackTraces;
    /// <summary>
    /// Number of live instances; the cursor is shown while it is above zero.
    /// </summary>
    private static int refCount;

    public WaitCursor()
    {
        lock (StateLock)
        {
            refCount++;
            if (refCount == 1)
            {
                Application.UseWaitCursor = true;
                Cursor.Current = Cursors.WaitCursor;
                StackTraces.Clear();
                Stopwatch.Restart();
                // The sampling choice is made once when the count goes from 0 to 1, and every
                // nested instance follows it.
                isCapturingStackTraces = StackTraceSampler.Next(StackTraceSamplingDenominator) == 0;
            }

            // Each nested construction adds its own trace, so three nested instances in a sampled
            // period give three traces.
            if (isCapturingStackTraces)
            {
                StackTraces.Add(Environment.StackTrace);
            }
        }
    }

    public void Dispose()
    {
        lock (StateLock)
        {
            refCount--;
            // Only the last disposal ends the period, so the measured time covers the outermost
            // wait.
            if (refCount == 0)
            {
                Stopwatch.Stop();
                if (Stopwatch.Elapsed > TimeSpan.FromSeconds(1))
                {
                    var properties = new Dictionary<string, object>
                                     {
                                         {"performance-operation", "wait-cursor"},
                                         {"duration-ms", Stopwatch.Elapsed.TotalMilliseconds}
                                     };
                    if (isCapturingStackTraces)
                    {
                        // Traces are joined with a separator line so each call stack stays apart
                        // in the single property.
                        properties.Add("wait-cursor", string.Join("\n\n---- Next Stack -----\n\n", StackTraces));
                    }

                    Zaldaren.Instances.Analytics.Track("performance", properties);
                }

                // The cursor is restored whether or not the wait was reported.
                Application.UseWaitCursor = false;
                Cursor.Current = Cursors.Default;
            }
        }
    }
}
