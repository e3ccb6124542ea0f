/*
 * Extension methods for forms: showing a dialog from a later message-loop turn, turning redrawing
 * off and on with WM_SETREDRAW, and placing a form manually when system DPI information is
 * unreliable and the screen is stretch scaled.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using Zaldaren.Runtime.InteropServices;
using Zaldaren.Win32;

namespace Zaldaren.Windows.Forms.Metro
{
    public static class FormExtensions
    {
        /// <summary>
        /// Shows the form as a modal dialog from the message loop, after the caller's current work
        /// has returned to it; the task ends with the dialog's result.
        /// </summary>
        public static async System.Threading.Tasks.Task<DialogResult> ShowDialogAsync(this Form form, IWin32Window owner = null)
        {
            await System.Threading.Tasks.Task.Yield();
            return owner == null ? form.ShowDialog() : form.ShowDialog(owner);
        }

        public static void UpdateDefaultStartPositionIfHighDpi(this Form form) {
            // Both DPI helpers act only when both conditions hold; otherwise the form keeps its
            // normal placement.
            if (!OS.IsSystemDpiInformationUnreliable || !ScreenDpi.IsStretchScaled) {
                return;
            }

            // Manual placement stops Windows Forms from choosing a position, so the caller sets
            // Location, for example through CenterToScreenIfHighDpi.
            form.StartPosition = FormStartPosition.Manual;
        }

        public static nint SuspendPainting(this Form form) {
            // Reading Handle creates the window handle if needed; redrawing stays off until
            // ResumePainting sends WM_SETREDRAW with 1.
            return user32.SendMessage(form.Handle, (Messages)User32WindowMessages.WM_SETREDRAW, new IntPtr(0), new IntPtr(0));
        }

        public static nint ResumePainting(this Form form, bool refresh= false) {
            var result = user32.SendMessage(form.Handle, (Messages)User32WindowMessages.WM_SETREDRAW, new IntPtr(1), new IntPtr(0));

            // Turning redraw back on does not repaint by itself, so refresh asks for an immediate
            // repaint.
            if (refresh) {
                form.Refresh();
            }

            return result;
        }

        public static void CenterToScreenIfHighDpi(this Form form) {
            if (!OS.IsSystemDpiInformationUnreliable || !ScreenDpi.IsStretchScaled) {
                return;
            }

            var location = new Point();

            var screen = Screen.FromHandle(form.Handle);
            var rect = screen.WorkingArea;

            // Math.Max keeps an oversized form at the working area's top-left. Example: area X 0
            // and width 1000 with form width 1200 give (1000 - 1200) / 2 = -100, so X becomes 0.
            location.X = Math.Max(rect.X, rect.X + ((rect.Width - form.Width)) / 2);
            location.Y = Math.Max(rect.Y, rect.Y + ((rect.Height - form.Height)) / 2);

            form.Location = location;
        }
    }
}
