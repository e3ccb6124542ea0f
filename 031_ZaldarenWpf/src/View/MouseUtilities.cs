/*
 * Reads the cursor's screen position through the native GetCursorPos and converts it into
 * coordinates relative to the given visual.
 */
using System.Windows;
using System.Windows.Media;
using Zaldaren.Runtime.InteropServices;

namespace Zaldaren.Wpf.View
{
    internal sealed class MouseUtilities
    {
        public static Point GetMousePosition(Visual relativeTo)
        {
            POINT lpPoint;
            user32.GetCursorPos(out lpPoint);
            return relativeTo.PointFromScreen(new Point(lpPoint.X, lpPoint.Y));
        }
    }
}
