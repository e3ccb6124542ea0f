/*
 * A drawable entry in a slide list: position and size, hit and title rectangles, images, painting,
 * selection and multi-selection flags, zoom notification, a collection index and a drag origin.
 */
using System.Drawing;
using System.Windows.Forms;
using System;

namespace ElbeLia;

public interface ISlideListItem
{
    string Name { get; set; }

    Rectangle Location { get; set; }

    Rectangle TotalHitRectangle { get; }

    int Top { get; set; }

    int Left { get; set; }

    /// <summary>
    /// Center, Right and Bottom are read-only; position changes go through Location, Top, Left,
    /// Width, Height or SetXy.
    /// </summary>
    int Center { get; }

    int Height { get; set; }

    int Width { get; set; }

    int Right { get; }

    int Bottom { get; }

    string DisplayName { get; }

    Guid Guid { get; }

    Image GetImage(Rectangle rect);

    Image GetCurrentImage();

    void Paint(PaintEventArgs e, Graphics graphics);

    void SetXy(int x, int y);


    void UpdateSize();

    /// <summary>
    ///     Don't use this - use the HitRectangle because the start and end items will have the title hidden.
    /// </summary>
    Rectangle TitleRectangle { get; }

    bool Selected { get; set; }

    bool IsSelected();

    Guid ParentGuid { get; }

    string DebugName { get; set; }

    void NotifyZoomChange();

    bool Visible { get; set; }

    bool MultiSelected { get; set; }

    int CollectionIndex { get; set; }

    Point BeforeDragPoint { get; set; }
}
