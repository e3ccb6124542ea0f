using System;
using System.Drawing;
using System.Runtime.InteropServices;

namespace Zaldaren.Runtime.InteropServices;

/// <summary>
/// A Win32 rectangle: its left, top, right and bottom edges.
/// </summary>
[Serializable]
[StructLayout(LayoutKind.Sequential)]
public struct RECT
{
    public static readonly RECT Empty = new RECT(0, 0, 0, 0);

    public int Left;
    public int Top;
    public int Right;
    public int Bottom;

    public RECT(int left, int top, int right, int bottom)
    {
        Left = left;
        Top = top;
        Right = right;
        Bottom = bottom;
    }

    public int X => Left;

    public int Y => Top;

    public int Width => Right - Left;

    public int Height => Bottom - Top;

    public static RECT FromRectangle(Rectangle rectangle) =>
        new RECT(rectangle.Left, rectangle.Top, rectangle.Right, rectangle.Bottom);

    public static RECT FromLTWH(int left, int top, int width, int height) =>
        new RECT(left, top, left + width, top + height);

    public Rectangle ToRectangle() => Rectangle.FromLTRB(Left, Top, Right, Bottom);

    public static explicit operator Rectangle(RECT rect) => rect.ToRectangle();

    public static explicit operator RECT(Rectangle rectangle) => FromRectangle(rectangle);

    public override string ToString() => $"{{Left={Left},Top={Top},Right={Right},Bottom={Bottom}}}";
}
