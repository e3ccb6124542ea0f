/*
 * Event data that carries a drawing position and an optional bitmap. Disposing it releases the
 * bitmap only when MigrationHelpers.IsFrameworkOrWindows returns true. The finalizer path never
 * touches the bitmap.
 */
using System;
using System.Drawing;
using Zaldaren.Configuration;

namespace Zaldaren.Drawing.Imaging;

public sealed class MetaSourceDrawEventArgs : EventArgs, IDisposable
{
    private bool disposed;

    public Bitmap Bitmap { get; set; }

    public float Left { get; set; }

    public float Top { get; set; }

    internal MetaSourceDrawEventArgs(float left, float top)
    {
        this.Left = left;
        this.Top = top;
    }

    public void Dispose()
    {
        this.Dispose(true);
        GC.SuppressFinalize(this);
    }

    private void Dispose(bool disposing)
    {
        if (!this.disposed)
        {
            if (disposing &&
                this.Bitmap is not null &&
                MigrationHelpers.IsFrameworkOrWindows())
            {
                this.Bitmap.Dispose();
                this.Bitmap = null;
            }
        }
        // Set even when the bitmap was kept, so any later Dispose call does nothing.
        this.disposed = true;
    }

    ~MetaSourceDrawEventArgs() =>
        this.Dispose(false);
}
