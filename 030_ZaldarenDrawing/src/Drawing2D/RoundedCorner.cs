/*
 * Corner flags, one bit each, combined with bitwise OR to pick several corners at once.
 */
using System;

namespace Zaldaren.Drawing.Drawing2D
{
    [Flags]
    public enum RoundedCorner
    {
        None = 0 << 0,
        TopLeft = 1 << 0,
        TopRight = 1 << 1,
        BottomRight = 1 << 2,
        BottomLeft = 1 << 3,
        /// <summary>
        /// 0xFF holds every corner bit, so HasFlag of any single corner is true for All.
        /// </summary>
        All = 0xFF
    }
}
