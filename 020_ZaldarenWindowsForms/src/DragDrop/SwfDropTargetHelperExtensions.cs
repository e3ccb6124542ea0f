/*
 * Adapts IDropTargetHelper calls to Windows Forms types. Each method converts the cursor Point to
 * a Win32Point and casts the effect enum to int, and where data is passed, it casts the Forms
 * IDataObject to the COM IDataObject.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Zaldaren.Windows.Forms.DragDrop
{
    public static class SwfDropTargetHelperExtensions
    {
        public static void DragEnter(this IDropTargetHelper dropHelper, Control control, IDataObject data, Point cursorOffset, DragDropEffects effect)
        {
            // A null control passes a zero window handle instead of throwing.
            var hWnd = IntPtr.Zero;
            if (control != null)
            {
                hWnd = control.Handle;
            }
            var pt = cursorOffset.ToWin32Point();
            // The cast throws InvalidCastException if data does not also implement the COM
            // interface.
            dropHelper.DragEnter(hWnd, (System.Runtime.InteropServices.ComTypes.IDataObject)data, ref pt, (int)effect);
        }

        public static void DragOver(this IDropTargetHelper dropHelper, Point cursorOffset, DragDropEffects effect)
        {
            var pt = cursorOffset.ToWin32Point();
            dropHelper.DragOver(ref pt, (int)effect);
        }

        public static void Drop(this IDropTargetHelper dropHelper, IDataObject data, Point cursorOffset, DragDropEffects effect)
        {
            var pt = cursorOffset.ToWin32Point();
            dropHelper.Drop((System.Runtime.InteropServices.ComTypes.IDataObject)data, ref pt, (int)effect);
        }
    }
}
