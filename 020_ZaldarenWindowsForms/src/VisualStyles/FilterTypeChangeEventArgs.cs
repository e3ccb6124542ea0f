/*
 * Event data for a file-type change, holding the dialog, its window handle and the one-based
 * filter index, with helpers that adjust the dialog from inside a handler. SetInitialDirectory
 * navigates by writing a path into the file name combo and sending a notification. It then puts
 * back the user's file name, with its extension switched to the default extension.
 */
using System;
using System.Text;
using System.Windows.Forms;

using Zaldaren.Runtime.InteropServices;

namespace Zaldaren.Windows.Forms.VisualStyles
{
    public sealed class FilterTypeChangeEventArgs : EventArgs
    {
        private readonly IntPtr hwnd;

        public FileDialog FileDialog { get; }
        public int Index { get; }

        public FilterTypeChangeEventArgs(FileDialog dialog, IntPtr hwnd, int index)
        {
            this.FileDialog = dialog;
            this.hwnd = hwnd;
            this.Index = index;
        }

        public void SetDefaultExt(string defaultExt)
        {
            // A null dialog or null extension leaves DefaultExt unchanged.
            if (FileDialog != null && defaultExt != null)
            {
                FileDialog.DefaultExt = defaultExt;
            }
        }

        public void SetInitialDirectory(string path, string defaultExt)
        {
            // Sets the extension first because the other overload reads DefaultExt to rewrite the
            // file name.
            SetDefaultExt(defaultExt);
            SetInitialDirectory(path);
        }

        public void SetInitialDirectory(string path)
        {
            // get the current file name, and change the extension as appropriate
            string defaultExt = string.Empty;
            if (FileDialog != null)
            {
                defaultExt = FileDialog.DefaultExt;
            }
            StringBuilder sbCurrentFilename = new StringBuilder(260, 260);
            // Reads at most 260 characters; if the combo is empty the builder stays empty, so the
            // combo ends up cleared after navigation.
            user32.GetDlgItemText(hwnd, Dialog.ID_FILENAMECOMBO, sbCurrentFilename, sbCurrentFilename.Capacity);
            if (sbCurrentFilename.Length > 0)
            {
                string sCurrentFilename = sbCurrentFilename.ToString();
                if (!String.IsNullOrEmpty(defaultExt)
                    && !String.IsNullOrEmpty(System.IO.Path.GetExtension(sCurrentFilename)))
                {
                    // Example: "C:\docs\report.txt" with DefaultExt "csv" becomes
                    // "C:\docs\report.csv", and "report.csv" is kept; a name without an extension
                    // stays as typed.
                    sCurrentFilename = System.IO.Path.ChangeExtension(sCurrentFilename, defaultExt);
                }
                // remove path from filename
                sbCurrentFilename = new StringBuilder(260, 260);
                sbCurrentFilename.Append(System.IO.Path.GetFileName(sCurrentFilename));
            }

            IntPtr hWndFocus = IntPtr.Zero;
            StringBuilder sb;

            IntPtr hWndEdit = user32.GetDlgItem(hwnd, Dialog.ID_FILENAMEEDIT);
            IntPtr hWndCmb = user32.GetDlgItem(hwnd, Dialog.ID_FILENAMECOMBO);
            // Focus moves to the combo only if it is elsewhere, and the previous focus handle is
            // kept for the finally block.
            if (user32.GetFocus() != hWndCmb)
            {
                hWndFocus = user32.SetFocus(hWndCmb);
            }

            // Redraw is turned off on both controls so the path written into the combo is not
            // painted while navigating.
            user32.SendMessage(hWndEdit, Messages.WM_SETREDRAW, IntPtr.Zero, IntPtr.Zero);
            user32.SendMessage(hWndCmb, Messages.WM_SETREDRAW, IntPtr.Zero, IntPtr.Zero);

            try
            {
                {
                    sb = new StringBuilder(path);
                    user32.SetDlgItemText(hwnd, Dialog.ID_FILENAMECOMBO, sb);
                    // The notification is a WM_COMMAND to the dialog carrying CBN_SELCHANGE, with
                    // the handle of the dialog's control 1 as lParam.
                    user32.SendMessage(hwnd, Messages.WM_COMMAND, (IntPtr)gdi32.MakeLong((int)COMCommand.CBN_SELCHANGE, 0), user32.GetDlgItem(hwnd, 1));
                }
            }
            finally
            {
                // Runs even if navigation throws, restoring focus, redraw and the saved file name.
                if (hWndFocus != IntPtr.Zero)
                {
                    user32.SetFocus(hWndFocus);
                }
                user32.SendMessage(hWndCmb, Messages.WM_SETREDRAW, (IntPtr)1, IntPtr.Zero);
                user32.SendMessage(hWndEdit, Messages.WM_SETREDRAW, (IntPtr)1, IntPtr.Zero);
                user32.SetDlgItemText(hwnd, Dialog.ID_FILENAMECOMBO, sbCurrentFilename);
            }
        }
    }
}
