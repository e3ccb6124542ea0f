/*
 * Flag set of table border sides that combine bitwise into groups.
 */
using System;

namespace ElbeLia.Tables
{
    [Flags]
    public enum TableBorders
    {
        /// <summary>
        /// Unset is zero, unlike None, which takes its own bit.
        /// </summary>
        Unset = 0,
        None = 1,
        Top = 1 << 1,
        Bottom = 1 << 2,
        Left = 1 << 3,
        Right = 1 << 4,
        InsideHorizontal = 1 << 5,
        InsideVertical = 1 << 6,
        Inside = InsideHorizontal | InsideVertical,
        Outside = Top | Bottom | Left | Right,
        All = Inside | Outside
    }
}
