/*
 * Declares a window contract exposing handle, text and bounds, and a separate calculator interface
 * that derives a window's outer and client rectangles.
 */
namespace Zaldaren.Runtime.Remoting
{
    using System;
    using System.Drawing;

    internal interface IWindow
    {
        IntPtr Handle { get; }

        string Text { get; }

        Rectangle Bounds { get; }

        Rectangle ClientRectangle { get; }
    }

    internal interface IWindowRectCalculator
    {
        Rectangle CalculateRect(IWindow window);

        Rectangle CalculateClientRect(IWindow window);
    }
}
