using System;
using System.Collections.Generic;
using Zaldaren.Capture.InputEvents.Interfaces;

namespace Zaldaren.Capture.InputEvents.Model;

/// <summary>
/// The raw inputs caught by the hooks, waiting for the queue thread; high-priority inputs are taken
/// before normal ones. Safe to use from several threads.
/// </summary>
public sealed class RawInputQueue
{
    private readonly Queue<IRawInputEvent> high = new();
    private readonly Queue<IRawInputEvent> normal = new();
    private readonly object sync = new();

    /// <summary>
    /// Raised after each insert, outside the lock.
    /// </summary>
    public event EventHandler InsertComplete;

    public int Count
    {
        get
        {
            lock (sync)
            {
                return high.Count + normal.Count;
            }
        }
    }

    public void Insert(IRawInputEvent input, RawInputPriority priority = RawInputPriority.Normal)
    {
        lock (sync)
        {
            (priority == RawInputPriority.High ? high : normal).Enqueue(input);
        }
        InsertComplete?.Invoke(this, EventArgs.Empty);
    }

    /// <summary>
    /// The next raw input; throws when the queue is empty.
    /// </summary>
    public IRawInputEvent GetNextInput()
    {
        lock (sync)
        {
            return high.Count > 0 ? high.Dequeue() : normal.Dequeue();
        }
    }
}
