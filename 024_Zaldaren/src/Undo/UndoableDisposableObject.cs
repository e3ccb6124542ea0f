using System;
using System.ComponentModel;
using System.Threading;

namespace Zaldaren.Undo;

/// <summary>
/// Base of the editable objects that hold resources: Dispose runs Dispose(true) once; derived
/// classes free their resources in Dispose(bool), or in DisposeManagedResources and
/// DisposeUnmanagedResources.
/// </summary>
[Serializable]
public abstract class UndoableDisposableObject : UndoableObject, IDisposable
{
    [NonSerialized]
    private bool isDisposed;

    [NonSerialized]
    private bool isDisposing;

    [NonSerialized]
    private object syncRoot;

    [NonSerialized]
    private EventHandlerList events;

    public bool IsDisposed => isDisposed;

    public bool IsDisposing => isDisposing;

    public object SyncRoot
    {
        get
        {
            if (syncRoot == null)
            {
                Interlocked.CompareExchange(ref syncRoot, new object(), null);
            }
            return syncRoot;
        }
    }

    protected bool HasEvents => events != null;

    protected EventHandlerList Events => events ??= new EventHandlerList();

    public event EventHandler Disposing;

    public void Dispose()
    {
        if (isDisposed || isDisposing)
            return;

        isDisposing = true;
        Disposing?.Invoke(this, EventArgs.Empty);
        Dispose(true);
        isDisposed = true;
        isDisposing = false;
        GC.SuppressFinalize(this);
    }

    protected virtual void Dispose(bool disposing)
    {
        if (disposing)
        {
            DisposeManagedResources();
        }
        DisposeUnmanagedResources();
    }

    protected virtual void DisposeManagedResources()
    {
    }

    protected virtual void DisposeUnmanagedResources()
    {
    }
}
