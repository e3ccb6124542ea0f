/*
 * Loads a cursor file through user32 and wraps the handle in a Cursor, which stays null if loading
 * fails. Disposal disposes the wrapper and destroys the native handle separately.
 */
using System.Windows.Forms;
using Zaldaren.Runtime.InteropServices;

namespace Zaldaren.Windows.Forms;

public sealed class CursorFromFile : DisposableBase
{
    private readonly nint handle;

    public CursorFromFile(string filePath)
    {
        handle = user32.LoadCursorFromFile(filePath);

        if (handle != System.IntPtr.Zero)
        {
            Cursor = new Cursor(handle);
        }
    }

    public Cursor Cursor { get; }

    protected override void DisposeManagedResources()
    {
        Cursor?.Dispose();
    }

    protected override void DisposeUnmanagedResources()
    {
        if (handle != System.IntPtr.Zero)
        {
            user32.DestroyCursor(handle);
        }
    }
}
