/*
 * Tells whether a cursor is one of the five standard resize cursors.
 */
using System.Windows.Forms;

namespace Zaldaren.Windows.Forms;

public static class CursorExtensions
{
    public static bool IsSizing(this Cursor cursor)
    {
        return
            cursor == Cursors.SizeAll ||
            cursor == Cursors.SizeNESW ||
            cursor == Cursors.SizeNS ||
            cursor == Cursors.SizeNWSE ||
            cursor == Cursors.SizeWE;
    }
}
