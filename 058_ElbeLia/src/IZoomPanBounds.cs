/*
 * Resizable float bounds that can be resized from an old size to a new size.
 */
using Zaldaren.Design;
using Zaldaren.Runtime.Serialization;
using System.Drawing;

namespace ElbeLia;

public interface IZoomPanBounds : IResizeable, IXElementCreator
{
    RectangleF Bounds { get; set; }

    void Resize(Size oldSize, Size newSize);
}
