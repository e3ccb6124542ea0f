using System;

namespace Zaldaren.Utility;

/// <summary>
/// Counts nested begin/end pairs (updates, edits). The begin handler runs when the first reference
/// is taken, the end handler when the last one is released; Busy is true in between.
/// </summary>
public sealed class ReferenceCounter
{
    private readonly EventHandler onBegin;
    private readonly EventHandler onEnd;

    public ReferenceCounter()
    {
    }

    public ReferenceCounter(string name, EventHandler onBegin, EventHandler onEnd)
    {
        Name = name;
        this.onBegin = onBegin;
        this.onEnd = onEnd;
    }

    public string Name { get; }

    public int Count { get; private set; }

    public bool Busy => Count > 0;

    /// <summary>
    /// Takes a reference; disposing the result releases it once.
    /// </summary>
    public IDisposable AddRef(object userState = null)
    {
        if (Count++ == 0)
        {
            onBegin?.Invoke(this, EventArgs.Empty);
        }

        return new Reference(this, userState);
    }

    /// <summary>
    /// Releases a reference; releasing more than were taken does nothing.
    /// </summary>
    public void Release(object userState = null)
    {
        if (Count == 0)
        {
            return;
        }

        if (--Count == 0)
        {
            onEnd?.Invoke(this, EventArgs.Empty);
        }
    }

    private sealed class Reference : IDisposable
    {
        private ReferenceCounter owner;
        private readonly object userState;

        public Reference(ReferenceCounter owner, object userState)
        {
            this.owner = owner;
            this.userState = userState;
        }

        public void Dispose()
        {
            owner?.Release(userState);
            owner = null;
        }
    }
}
