/*
 * Swaps the global mouse override cursor to the wait cursor on construction, and restores whatever
 * override was there before, possibly null, on Dispose.
 */
using System;
using System.Windows;
using System.Windows.Input;

namespace Zaldaren.Wpf.View.Internal
{
    internal sealed class WaitCursor : IDisposable
    {
        private readonly Cursor originalCursor;

        public WaitCursor()
        {
            originalCursor = Mouse.OverrideCursor;
            Mouse.OverrideCursor = Cursors.Wait;
        }

        public void Dispose() => Mouse.OverrideCursor = originalCursor;
    }
}
