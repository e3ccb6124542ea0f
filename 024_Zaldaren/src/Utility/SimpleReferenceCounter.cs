namespace Zaldaren.Utility;

/// <summary>
/// A plain re-entrancy counter: Busy while Increment calls outnumber Decrement calls.
/// </summary>
public sealed class SimpleReferenceCounter
{
    public int Count { get; private set; }

    public bool Busy => Count > 0;

    public void Increment() => Count++;

    public void Decrement()
    {
        if (Count > 0)
        {
            Count--;
        }
    }
}
