/*
 * Converts a System.Drawing Point into a Win32Point by copying X and Y.
 */
using System.Drawing;

namespace Zaldaren.Windows.Forms.DragDrop
{
    public static class SwfDragDropLibExtensions
    {
        public static Win32Point ToWin32Point(this Point pt)
        {
            return new Win32Point { x = pt.X, y = pt.Y };
        }
    }
}
