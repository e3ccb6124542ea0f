using System;

namespace Zaldaren.Text;

/// <summary>
/// Optionally implements the <see cref="IDynamicBlockStyle"/> interface.
/// </summary>
public abstract class DynamicBlockStyleBase : BlockStyleBase, IDynamicBlockStyle
{
    private bool disposed;
    private bool disposing;

    protected abstract void DisposeManagedResources();
    protected abstract void DisposeUnmanagedResources();

    /// <summary>
    /// Occurs when a property has changed.
    /// </summary>
    public event EventHandler? Changed;

    protected void FireChanged()
    {
        // Sender is this style and the args carry no detail, so listeners must reread the
        // properties they care about.
        Changed?.Invoke(this, EventArgs.Empty);
    }

    /// <summary>
    /// Releases resources from memory. (From <see cref="IDisposable"/>.)
    /// </summary>
    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Releases resources from memory.
    /// </summary>
    /// <param name="disposing">Whether or not <see cref="Dispose()"/> initiated the call.</param>
    protected virtual void Dispose(bool disposing)
    {
        // The disposing flag blocks re-entry from a call made inside the Dispose*Resources
        // methods.
        if (!this.disposed && !this.disposing)
        {
            this.disposing = true;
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
                this.disposing = false;
            }
        }

        // Set whether or not this call did the cleanup, so the resources are released at most
        // once.
        this.disposed = true;
    }

    /// <summary>
    /// Finalizes an instance of the <see cref="DynamicBlockStyleBase"/> class.
    /// </summary>
    ~DynamicBlockStyleBase()
    {
        // A finalizer call skips the managed resources, which may already have been collected.
        Dispose(false);
    }
}
