/*
 * Implements IWaitCursor with a new WaitCursor that restores the cursor when disposed.
 */
using System;

namespace Zaldaren.Wpf.View.Internal
{
    internal sealed class WaitCursorWrapper : IWaitCursor
    {
        public IDisposable Show() => new WaitCursor();
    }
}
