/*
 * Exposes WaitCursor through IWaitCursor; each Show call starts a new wait that stays active until
 * the returned object is disposed.
 */
using System;

namespace Zaldaren.Windows.Forms;

public sealed class WaitCursorWrapper : IWaitCursor
{
    public IDisposable Show()
    {
        return new WaitCursor();
    }
}
