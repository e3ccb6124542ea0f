using System;
using System.Drawing;
using Zaldaren.Model;
using Zaldaren.Model.Text;
using Zaldaren.Model.Text.TextStyles;

namespace Zaldaren.Design;

/// <summary>
/// What a shape needs to know when it is pasted: the destination slide, the shape that has the
/// focus there and the highest selected shape (the pasted shapes go in above it), the formatting
/// choice and the source's slide size, text styles and fonts. The first shape of a paste works out
/// the offset and writes it back, so the others keep their layout.
/// </summary>
public class ShapePasteEventArgs : EventArgs
{
    public ShapePasteEventArgs(ISlideBase slide, IShape focusedShape, IShape highestLevelSelectedShape)
    {
        Slide = slide;
        FocusedShape = focusedShape;
        HighestLevelSelectedShape = highestLevelSelectedShape;
    }

    public ISlideBase Slide { get; }

    public IShape FocusedShape { get; }

    public IShape HighestLevelSelectedShape { get; }

    public PointF Offset { get; set; }

    public PasteFormatting PasteFormatting { get; set; }

    public ShapePasteSpecialOptions PasteSpecialOptions { get; set; }

    /// <summary>
    /// Where the source slide stood relative to the destination; added to the shape's location.
    /// </summary>
    public PointF SlideLocation { get; set; }

    public bool SnapToGrid { get; set; }

    /// <summary>
    /// True when the paste duplicates shapes within one time manager, so timing is not adjusted.
    /// </summary>
    public bool IsDuplicateTimeManagerOperation { get; set; }

    /// <summary>
    /// The source slide's size; empty when not known, then text is not rescaled.
    /// </summary>
    public Size SlideSize { get; set; }

    public bool UseNewFontScaling { get; set; }

    /// <summary>
    /// True when the clipboard's shapes were cut (ShapeClipboardData.IsCutting).
    /// </summary>
    public bool IsCut { get; set; }

    /// <summary>
    /// The guid of the root slide the shapes were copied from (ShapeClipboardData.SourceRootSlideGuid).
    /// </summary>
    public Guid SourceRootSlideGuid { get; set; }

    public ITextStyles TextStyles { get; set; }

    public ITextBaseFormat TextBaseFormat { get; set; }
}
