/*
 * Subclasses an existing dialog window by its handle and watches for selection changes in the file
 * type combo. It passes those changes to the IDialogEvents object before normal message handling
 * continues.
 */
using System;
using System.Windows.Forms;

using Zaldaren.Runtime.InteropServices;

namespace Zaldaren.Windows.Forms.VisualStyles
{
    internal sealed class DialogNativeWindow : NativeWindow, IDisposable
    {
        private readonly FileDialog dialog;
        private readonly IDialogEvents events;
        private bool disposed;

        internal DialogNativeWindow(FileDialog dialog, IntPtr hwnd, IDialogEvents events)
        {
            AssignHandle(hwnd);
            this.dialog = dialog;
            this.events = events;
        }

        protected override void WndProc(ref Message m)
        {
            if ((m.Msg == (int)Messages.WM_COMMAND)
                && (gdi32.LoWord(m.WParam) == Dialog.ID_FILETYPECOMBO)
                && (gdi32.HiWord(m.WParam) == (int)COMCommand.CBN_SELCHANGE))
            {
                // LParam is the combo's handle, and the zero-based selection is shifted to
                // one-based: picking the first filter gives 0 + 1 = 1, while no selection (CB_ERR,
                // -1) gives 0.
                int index = (int)user32.SendMessage(m.LParam, (Messages)CBCommand.CB_GETCURSEL, IntPtr.Zero, IntPtr.Zero) + 1;
                events.OnTypeChange(new FilterTypeChangeEventArgs(dialog, Handle, index));
            }
            // Every message, handled or not, is passed on so the dialog keeps its default
            // behaviour.
            base.WndProc(ref m);
        }

        #region IDisposable Members

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing)
        {
            // The flag makes ReleaseHandle run only once.
            if (!disposed)
            {
                ReleaseHandle();
            }
            disposed = true;
        }
        #endregion

        #region Destructor
        ~DialogNativeWindow()
        {
            Dispose(false);
        }
        #endregion
    }
}
