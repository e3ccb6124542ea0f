using System;
using System.Drawing;
using Zaldaren.Enums;
using Zaldaren.Runtime.Serialization;

namespace Zaldaren.Design
{
    /// <summary>
    /// Can be cloned and saved to XML.
    /// </summary>
    public interface IResizeCalculator : ICloneable, IXElementCreator
    {
        ResizeMode Mode { get; set; }
        /// <summary>
        /// Holds a crop rectangle alongside the mode.
        /// </summary>
        System.Drawing.Rectangle CropRectangle { get; set; }

        /// <summary>
        /// Gets the current size of the background.
        /// </summary>
        System.Drawing.Size CurrentSize { get; }

        /// <summary>
        /// Calculates the rectangle to draw provided the specified original bounds and whether to lock the aspect ratio.
        /// </summary>
        RectangleF CalculateBounds(RectangleF bounds, bool lockAspectRatio);

        /// <summary>
        /// Updates the resize calculator.
        /// </summary>
        void Update(ResizeMode mode, ResizeFillAnchor fillAnchor, System.Drawing.Rectangle cropRectangle, Size newSize, Size oldSize);
    }
}
