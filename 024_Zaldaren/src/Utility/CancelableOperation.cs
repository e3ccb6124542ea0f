using System;

namespace Zaldaren.Utility;

/// <summary>
/// An operation that ends when it is disposed: the action given to it then runs once, told
/// whether the operation was cancelled. Child operations joined to it end with it, so only the
/// outermost one runs the action.
/// </summary>
public sealed class CancelableOperation : ICancelableOperation
{
    private readonly Action<bool> onEnded;
    private bool disposed;

    public bool Canceled { get; set; }

    public CancelableOperation(Action<bool> onEnded)
    {
        this.onEnded = onEnded;
    }

    /// <summary>
    /// An operation nested in this one: disposing it does nothing, as this one still runs.
    /// </summary>
    public ICancelableOperation GetChildOperation()
    {
        return new ChildOperation();
    }

    public void Dispose()
    {
        if (disposed)
        {
            return;
        }

        disposed = true;
        onEnded(Canceled);
    }

    private sealed class ChildOperation : ICancelableOperation
    {
        public bool Canceled { get; set; }

        public void Dispose()
        {
        }
    }
}
