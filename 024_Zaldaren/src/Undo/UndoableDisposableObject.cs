using System;

namespace Zaldaren.Undo;

/// <summary>
/// Base of the editable objects that hold resources: Dispose runs Dispose(true) once; derived
/// classes free their resources in Dispose(bool).
/// </summary>
[Serializable]
public abstract class UndoableDisposableObject : IDisposable
{
    [NonSerialized]
    private bool isDisposed;

    public bool IsDisposed => isDisposed;

    public void Dispose()
    {
        if (isDisposed)
            return;

        Dispose(true);
        isDisposed = true;
        GC.SuppressFinalize(this);
    }

    protected virtual void Dispose(bool disposing)
    {
    }
}
