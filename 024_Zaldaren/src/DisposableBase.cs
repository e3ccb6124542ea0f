using System;

namespace Zaldaren;

/// <summary>
/// Base of the disposable classes: Dispose runs DisposeManagedResources and then
/// DisposeUnmanagedResources once; the finalizer runs only DisposeUnmanagedResources.
/// </summary>
public abstract class DisposableBase : IDisposable
{
    /// <summary>True once Dispose has finished; no part of a derived class's XML form (the project
    /// summaries are read and written by XmlSerializer).</summary>
    [System.Xml.Serialization.XmlIgnore]
    public bool IsDisposed { get; private set; }

    /// <summary>True while Dispose is running.</summary>
    [System.Xml.Serialization.XmlIgnore]
    public bool IsDisposing { get; private set; }

    ~DisposableBase()
    {
        Dispose(false);
    }

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    protected virtual void Dispose(bool disposing)
    {
        if (IsDisposed || IsDisposing)
        {
            return;
        }

        IsDisposing = true;
        try
        {
            if (disposing)
            {
                DisposeManagedResources();
            }

            DisposeUnmanagedResources();
        }
        finally
        {
            IsDisposing = false;
            IsDisposed = true;
        }
    }

    /// <summary>Called by Dispose() to release managed resources.</summary>
    protected virtual void DisposeManagedResources()
    {
    }

    /// <summary>Called by Dispose() and by the finalizer to release unmanaged resources.</summary>
    protected virtual void DisposeUnmanagedResources()
    {
    }

    /// <summary>Throws ObjectDisposedException once the object is disposed.</summary>
    protected void CheckDisposed()
    {
        if (IsDisposed)
        {
            throw new ObjectDisposedException(GetType().FullName);
        }
    }
}
