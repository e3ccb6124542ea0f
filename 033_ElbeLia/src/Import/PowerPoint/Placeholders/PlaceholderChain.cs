/*
 * Finds the placeholder shapes that a given placeholder shape inherits from on its layout and
 * master, and merges inherited formatting across the levels. The constructor records the source
 * shape at its own level, then searches each higher part's shape tree with ParentPlaceholderMatch.
 * AllFromTop walks master, layout, slide, so text list styles and text frame settings are folded
 * downward. AllFromBottom walks slide, layout, master, so the fill from the lowest level that has
 * one wins.
 */
using System;
using ElbeLia.Import.PowerPoint.Fills;
using ElbeLia.Import.PowerPoint.Media;
using ElbeLia.Import.PowerPoint.Shapes;
using ElbeLia.Import.PowerPoint.Slides;
using ElbeLia.Import.PowerPoint.Text;
using ElbeLia.Import.PowerPoint.Themes;
using System.Collections.Generic;

namespace ElbeLia.Import.PowerPoint.Placeholders;

/// <summary>
/// Pairs a matched shape with the slide, layout or master part whose shape tree it came from.
/// </summary>
internal record SlidelikePartAndShapelike(SlidelikePart SlidelikePart, Shapelike Shapelike);

internal class PlaceholderChain
{
    public SlidelikePartAndShapelike Slide { get; }
    public SlidelikePartAndShapelike Layout { get; }
    public SlidelikePartAndShapelike Master { get; }

    public PlaceholderChain(SlidelikePart sourceSlidelikePart, Shapelike sourceShapelike)
    {
        // The source must itself be a placeholder, which also guarantees ParentPlaceholderMatch
        // receives a non-null child key.
        if (sourceShapelike.PlaceholderData == null)
            throw new ArgumentException("Cannot get placeholder data");

        // A master has no parent levels, so only Master is set and Slide and Layout stay null.
        if (sourceSlidelikePart.IsSlideMasterPart)
        {
            Master = new(sourceSlidelikePart, sourceShapelike);
            return;
        }

        // A layout source skips the layout search and goes straight on to the master lookup below.
        if (sourceSlidelikePart.IsSlideLayoutPart)
        {
            Layout = new(sourceSlidelikePart, sourceShapelike);
        }
        else
        {
            Slide = new(sourceSlidelikePart, sourceShapelike);

            DocumentFormat.OpenXml.Presentation.SlideLayout slideLayout = sourceSlidelikePart.AssociatedSlideLayoutPart?.SlideLayout;

            if (slideLayout != null)
            {
                SlidelikePart slidelikePart = new(slideLayout.SlideLayoutPart!);
                // The layout is searched with the slide's own shape; a miss leaves Layout null,
                // but the master is still searched.
                Shapelike placeholderShape = ParentPlaceholderMatch(Shapelike.FromChildren(slideLayout.SlideLayoutPart, null, slideLayout.CommonSlideData?.ShapeTree), sourceShapelike);

                if (placeholderShape != null)
                    Layout = new(slidelikePart, placeholderShape);
            }
        }

        DocumentFormat.OpenXml.Presentation.SlideMaster slideMaster = sourceSlidelikePart.AssociatedSlideMasterPart?.SlideMaster;

        if (slideMaster != null)
        {
            SlidelikePart slidelikePart = new(slideMaster.SlideMasterPart!);
            // The master is matched against the source shape's key, not the layout's matched
            // shape, so a layout miss does not prevent a master match.
            Shapelike placeholderShape = ParentPlaceholderMatch(Shapelike.FromChildren(slideMaster.SlideMasterPart, null, slideMaster.CommonSlideData?.ShapeTree), sourceShapelike);

            if (placeholderShape != null)
                Master = new(slidelikePart, placeholderShape);
        }
    }

    /// <summary>
    /// Returns the first parent whose type and index both match; failing that, the last type-only
    /// match in enumeration order, or null. Example: a body child with index 2 against parents
    /// (body idx 1, body idx 3) yields the idx 3 shape, while a parent body idx 2 would be returned
    /// at once.
    /// </summary>
    public static Shapelike ParentPlaceholderMatch(IEnumerable<Shapelike> parentShapes, Shapelike childPlaceholder)
    {
        PlaceholderKey childPlaceholderKey = PlaceholderKey.FromShapelike(childPlaceholder);

        if (childPlaceholderKey == null)
            throw new ArgumentException("Cannot get PlaceholderKey");

        Shapelike typeMatchedRetVal = null;

        foreach (Shapelike parentShape in parentShapes)
        {
            PlaceholderKey parentPlaceholderKey = PlaceholderKey.FromShapelike(parentShape);
            // Parent shapes that are not placeholders are ignored.
            if (parentPlaceholderKey == null) continue;

            if (parentPlaceholderKey.FullMatch(childPlaceholderKey))
                return parentShape;

            if (parentPlaceholderKey.TypeMatch(childPlaceholderKey))
                typeMatchedRetVal = parentShape;
        }

        return typeMatchedRetVal;
    }

    public IEnumerable<SlidelikePartAndShapelike> AllFromTop()
    {
        if (Master != null)
            yield return Master;

        if (Layout != null)
            yield return Layout;

        if (Slide != null)
            yield return Slide;
    }

    public IEnumerable<SlidelikePartAndShapelike> AllFromBottom()
    {
        if (Slide != null)
            yield return Slide;

        if (Layout != null)
            yield return Layout;

        if (Master != null)
            yield return Master;
    }

    /// <summary>
    /// Each level's text body styles are folded in master first, with Inherited receiving the
    /// running result (null on the first call) and the current level's styles. Levels without a
    /// text body are skipped, and null is returned when no level has one.
    /// </summary>
    public NonListAndListStyles CombinedTextBodyListStyles()
    {
        NonListAndListStyles retVal = null;

        foreach(SlidelikePartAndShapelike slidelikePartAndShapelike in AllFromTop())
        {
            TextBodylike textBody = slidelikePartAndShapelike.Shapelike.TextBodylike;

            if (textBody == null) 
                continue;

            NonListAndListStyles nonListAndListStyles = new(textBody);
            retVal = NonListAndListStyles.Inherited(retVal, nonListAndListStyles);
        }

        return retVal;
    }

    /// <summary>
    /// Body properties are folded top-down in the same way, together with each level's placeholder
    /// data, giving null when no level has body properties.
    /// </summary>
    public TextFrameImport CombinedTextFrameImport()
    {
        TextFrameImport retVal = null;

        foreach (SlidelikePartAndShapelike SlidelikePartAndShapelike in AllFromTop())
        {
            DocumentFormat.OpenXml.Drawing.BodyProperties bodyProperties = SlidelikePartAndShapelike.Shapelike.TextBodylike?.BodyProperties;

            if (bodyProperties == null) 
                continue;

            TextFrameImport nonListAndListStyles = new(bodyProperties, SlidelikePartAndShapelike.Shapelike.PlaceholderData);
            retVal = TextFrameImport.Inherited(retVal, nonListAndListStyles);
        }

        return retVal;
    }

    /// <summary>
    /// At each level an explicit fill from shape properties is preferred over the theme
    /// style-matrix reference. The first level, from the slide up, that yields either one supplies
    /// the result, and null is returned when none does.
    /// </summary>
    public FillImport LastFillImport(MediaStore mediaStore, ThemelikeImport themelikeImport)
    {
        foreach (SlidelikePartAndShapelike SlidelikePartAndShapelike in AllFromBottom())
        {
            FillImport fillImport = SlidelikePartAndShapelike.Shapelike.FillImportFromShapeProperties(mediaStore) ?? SlidelikePartAndShapelike.Shapelike.FillImportFromStyleMatrixReference(themelikeImport);

            if (fillImport != null)
                return fillImport;
        }

        return null;
    }
}
