/*
 * Shape that embeds a web page by URL, with display, load, browser-control and window-size
 * settings and a thumbnail. The current thumbnail can be replaced, while the original stays
 * read-only, and PaintThumbnail draws it into a destination rectangle. It is initialized either
 * into a placeholder or onto a slide with a preferred size.
 */
using Zaldaren.Drawing;
using Zaldaren.Enums;
using Zaldaren.Globalization;
using Zaldaren.Model;
using Zaldaren.Translation;
using System;
using System.Drawing;

namespace Zaldaren.Design.Shapes;

public interface IWebObjectShape : IShape,
                                   IWebObjectPreview
{
    String Url { get; set; }

    VideoDisplayMode VideoDisplayMode { get; set; }

    PlayMovie LoadMode { get; set; }

    BrowserControls BrowserControls { get; set; }

    BrowserWindowSize BrowserWindowSize { get; set; }

    Size BrowserSize { get; set; }

    Image? Thumbnail { get; set; }

    Image? OriginalThumbnail { get; }

    ThumbnailType ThumbnailType { get; set; }

    bool IsThumbnailDirty { get; }

    string WebObjectTypeName { get; }

    bool Previewing { get; set; }

    bool ScaleToFitSlide { get; set; }

    /// <summary>
    /// Returns the preview URL and hands back a folder path to the caller through folderToDelete.
    /// </summary>
    String GetUrlForPreview(out string folderToDelete);

    void PaintThumbnail(Graphics graphics,
                        RectangleF destRect);

    void Initialize(IPlaceholder placeHolder,
                    string webObjectUrl);

    void Initialize(ISlideBase slide,
                    string webObjectWebObjectUrl,
                    Size preferredSize);
}
