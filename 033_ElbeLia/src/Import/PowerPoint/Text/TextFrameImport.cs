/*
 * Describes how text sits inside a frame: the autofit mode, four inner margins in rounded logical
 * pixels, the text direction, the horizontal and vertical alignment, and word wrap. A frame is
 * read from DrawingML body properties, optionally with a presentation placeholder, or built from
 * fixed defaults. Inherited then layers a child frame over a parent frame. Unset values (null,
 * NotSet, Inherit, Default) are holes the parent fills, so chaining Inherited resolves each field
 * to the nearest level that sets it.
 */
using System;
using Zaldaren.Enums;
using ElbeLia.Import.PowerPoint.OpenXml;
using DocumentFormat.OpenXml.Drawing;

namespace ElbeLia.Import.PowerPoint.Text;

internal sealed class TextFrameImport
{
    /// <summary>
    /// Builds a fully specified frame that can serve as a parent in Inherited. It uses one
    /// horizontal inset for left and right, one vertical inset for top and bottom, Autofit.Default,
    /// horizontal text, top anchoring and wrapping on. Horizontal alignment stays NotSet.
    /// </summary>
    public static TextFrameImport PowerPointDefaults()
    {
        int horizontalInset = (int)Math.Round(OpenXmlTypes.LogicalPixelsFromPositiveCoordinateX(91440L));
        int verticalInset = (int)Math.Round(OpenXmlTypes.LogicalPixelsFromPositiveCoordinateY(45720L));
        return new TextFrameImport(Autofit.Default, horizontalInset, horizontalInset, verticalInset, verticalInset, TextDirection.Horizontal, HorizontalAlign.NotSet, VerticalAlign.Top, wordWrap: true);
    }

    /// <summary>
    /// Merges the two frames field by field, and the child wins wherever it sets a value. If either
    /// argument is null, the other one is returned unchanged. For example, a child with TopMargin
    /// null and WordWrap false over a parent with TopMargin 4 and WordWrap true gives TopMargin 4
    /// and WordWrap false.
    /// </summary>
    public static TextFrameImport Inherited(TextFrameImport parent, TextFrameImport child)
    {
        if (parent is null)
        {
            return child;
        }

        if (child is null)
        {
            return parent;
        }

        Autofit autofit = ((child.Autofit == Autofit.Default) ? parent.Autofit : child.Autofit);
        TextDirection textDirection = ((child.TextDirection == TextDirection.Inherit) ? parent.TextDirection : child.TextDirection);
        HorizontalAlign horizontalAlign = ((child.HorizontalAlign == HorizontalAlign.NotSet) ? parent.HorizontalAlign : child.HorizontalAlign);
        VerticalAlign verticalAlign = ((child.VerticalAlign == VerticalAlign.NotSet) ? parent.VerticalAlign : child.VerticalAlign);
        int? leftMargin = child.LeftMargin ?? parent.LeftMargin;
        int? rightMargin = child.RightMargin ?? parent.RightMargin;
        int? bottomMargin = child.BottomMargin ?? parent.BottomMargin;
        int? topMargin = child.TopMargin ?? parent.TopMargin;
        TextDirection textDirection2 = textDirection;
        HorizontalAlign horizontalAlign2 = horizontalAlign;
        VerticalAlign verticalAlign2 = verticalAlign;
        bool? wordWrap = child.WordWrap;
        return new TextFrameImport(autofit, leftMargin, rightMargin, bottomMargin, topMargin, textDirection2, horizontalAlign2, verticalAlign2, wordWrap ?? parent.WordWrap);
    }

    public Autofit Autofit { get; }

    public int? LeftMargin { get; }

    public int? RightMargin { get; }

    public int? BottomMargin { get; }

    public int? TopMargin { get; }

    public TextDirection TextDirection { get; }

    public HorizontalAlign HorizontalAlign { get; }

    public VerticalAlign VerticalAlign { get; }

    public bool? WordWrap { get; }

    private TextFrameImport(Autofit autofit, int? leftMargin, int? rightMargin, int? bottomMargin, int? topMargin, TextDirection textDirection, HorizontalAlign horizontalAlign, VerticalAlign verticalAlign, bool? wordWrap)
    {
        Autofit = autofit;
        LeftMargin = leftMargin;
        RightMargin = rightMargin;
        BottomMargin = bottomMargin;
        TopMargin = topMargin;
        TextDirection = textDirection;
        HorizontalAlign = horizontalAlign;
        VerticalAlign = verticalAlign;
        WordWrap = wordWrap;
    }

    /// <summary>
    /// A null bodyProperties leaves the margins and wrap null, both alignments NotSet, the
    /// direction Inherit and Autofit None.
    /// </summary>
    public TextFrameImport(BodyProperties? bodyProperties, DocumentFormat.OpenXml.Presentation.PlaceholderShape? placeholderData = null)
    {
        Autofit = AutofitFromBodyProperties(bodyProperties);

        // Each inset is converted to logical pixels on its own axis and rounded to the nearest
        // integer. A null result leaves that margin null.
        float? leftInset = bodyProperties is null ? null : OpenXmlTypes.LogicalPixelsFromPositiveCoordinateX(bodyProperties.LeftInset);
        if (leftInset != null)
        {
            LeftMargin = (int)Math.Round(leftInset.Value);
        }

        float? rightInset = bodyProperties is null ? null : OpenXmlTypes.LogicalPixelsFromPositiveCoordinateX(bodyProperties.RightInset);
        if (rightInset != null)
        {
            RightMargin = (int)Math.Round(rightInset.Value);
        }

        float? bottomInset = bodyProperties is null ? null : OpenXmlTypes.LogicalPixelsFromPositiveCoordinateY(bodyProperties.BottomInset);
        if (bottomInset != null)
        {
            BottomMargin = (int)Math.Round(bottomInset.Value);
        }

        float? topInset = bodyProperties is null ? null : OpenXmlTypes.LogicalPixelsFromPositiveCoordinateY(bodyProperties.TopInset);
        if (topInset != null)
        {
            TopMargin = (int)Math.Round(topInset.Value);
        }

        // A vertical placeholder orientation takes precedence over the body's own Vertical
        // attribute and forces TopDown.
        if (placeholderData?.Orientation.Nullable() == DocumentFormat.OpenXml.Presentation.DirectionValues.Vertical)
        {
            TextDirection = TextDirection.TopDown;
        }
        else
        {
            TextDirection = (bodyProperties?.Vertical.Nullable()).TextDirectionFromTextVerticalValue(TextDirection.Inherit);
        }

        // Only an explicit AnchorCenter of true centers the text horizontally. False and absent
        // both give NotSet.
        bool? anchorCenter = bodyProperties?.AnchorCenter.Nullable();
        bool valueOrDefault = anchorCenter.GetValueOrDefault();
        HorizontalAlign = ((anchorCenter.HasValue && valueOrDefault) ? HorizontalAlign.Center : HorizontalAlign.NotSet);
        VerticalAlign = (bodyProperties?.Anchor.Nullable()).VerticalAlignFromTextAnchoringTypeValue(VerticalAlign.NotSet);
        // Square wrapping turns word wrap on, and any other present value turns it off. An absent
        // attribute stays null, so a parent can decide.
        TextWrappingValues? wrap = bodyProperties?.Wrap.Nullable();
        if (wrap.HasValue)
        {
            WordWrap = wrap == TextWrappingValues.Square;
        }
    }

    /// <summary>
    /// Scans the children in document order and returns the mode of the first NoAutoFit,
    /// NormalAutoFit or ShapeAutoFit it finds. With none of these, or a null argument, it returns
    /// None and never Default.
    /// </summary>
    public static Autofit AutofitFromBodyProperties(BodyProperties? bodyProperties)
    {
        if (bodyProperties is not null)
        {
            foreach (DocumentFormat.OpenXml.OpenXmlElement item in bodyProperties.Elements())
            {
                if (item is NoAutoFit)
                {
                    return Autofit.None;
                }

                if (item is NormalAutoFit)
                {
                    return Autofit.Normal;
                }

                if (item is ShapeAutoFit)
                {
                    return Autofit.Shape;
                }
            }
        }

        return Autofit.None;
    }
}
