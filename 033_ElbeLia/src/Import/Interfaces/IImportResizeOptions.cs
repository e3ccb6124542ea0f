/*
 * Read-only resize settings for an import. It matches the Common namespace version except that it
 * has StorySize where that one has CreateSize.
 */
using System.Collections.Generic;
using System.Drawing;
using Zaldaren.Enums;

namespace ElbeLia.Import.Interfaces;

public interface IImportResizeOptions
{
    Size PresentationSize { get; }
    Size StorySize { get; }
    ResizeMode Mode { get; }
    ResizeFillAnchor FillAnchor { get; }
    bool UseDefaultCropRectangle { get; }
    Rectangle DefaultCropRectangle { get; }
    List<Rectangle> CropRectangles { get; }
}
