/*
 * Four settable integer edges, read-only Height and Width, SetAll taking one value, and Deflate
 * and Inflate overloads for Rectangle and RectangleF, on top of ICloneable and IXElementCreator.
 */
using Zaldaren.Runtime.Serialization;
using System;
using System.Drawing;

namespace Zaldaren
{
    public interface IMargins : ICloneable, IXElementCreator
    {
        int Left { get; set; }

        int Top { get; set; }

        int Right { get; set; }

        int Bottom { get; set; }

        int Height { get; }

        int Width { get; }

        void SetAll(int value);

        Rectangle Deflate(Rectangle r);

        RectangleF Deflate(RectangleF r);

        Rectangle Inflate(Rectangle r);

        RectangleF Inflate(RectangleF r);
    }
}
