/*
 * Read-only resize settings for an import: the presentation and create sizes, resize mode, fill
 * anchor, a default-crop flag with its rectangle, and a list of crop rectangles.
 */
using System.Drawing;
using Zaldaren.Enums;
using System.Collections.Generic;

namespace ElbeLia.Import.Common.Interfaces;

public interface IImportResizeOptions
{
    Size PresentationSize { get; }

    Size CreateSize { get; }

    ResizeMode Mode { get; }

    ResizeFillAnchor FillAnchor { get; }

    bool UseDefaultCropRectangle { get; }

    Rectangle DefaultCropRectangle { get; }

    List<Rectangle> CropRectangles { get; }
}
