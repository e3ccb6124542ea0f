/*
 * Identifies a placeholder shape by its master number, layout number and shape id, with value
 * equality so that contexts built separately for the same shape compare and hash alike.
 */
using ElbeLia.Import.PowerPoint.OpenXml;
using ElbeLia.Import.PowerPoint.Shapes;
using ElbeLia.Import.PowerPoint.Slides;

namespace ElbeLia.Import.PowerPoint.Placeholders;

internal sealed class PlaceholderContext
{
    public static PlaceholderContext FromSlidelike(SlidelikePart slidelikePart, Shapelike shapelike)
    {
        int slideMasterNumber = OpenXmlHelper.NumberFromSlideMasterPart(slidelikePart.AssociatedSlideMasterPart);

        // Master parts get a null layout number, so a master shape never equals a layout or slide
        // shape that shares its master number and id.
        int? slideLayoutNumber = slidelikePart.IsSlideMasterPart
            ? null
            : OpenXmlHelper.NumberFromSlideLayoutPart(slidelikePart.AssociatedSlideLayoutPart);

        return new PlaceholderContext(slideMasterNumber, slideLayoutNumber, shapelike.Id);
    }

    private int SlideMasterNumber { get; }
    private int? SlideLayoutNumber { get; }
    private long ShapeId { get; }

    private PlaceholderContext(int slideMasterNumber, int? slideLayoutNumber, long shapeId)
    {
        SlideMasterNumber = slideMasterNumber;
        SlideLayoutNumber = slideLayoutNumber;
        ShapeId = shapeId;
    }

    public override bool Equals(object other)
    {
        return other is PlaceholderContext otherPlaceholderContext
            && otherPlaceholderContext.SlideMasterNumber == SlideMasterNumber
            && otherPlaceholderContext.SlideLayoutNumber == SlideLayoutNumber
            && otherPlaceholderContext.ShapeId == ShapeId;
    }

    public override int GetHashCode()
    {
        // Example: master 1, layout 2, shape 5 hashes to 100000 + 2000 + 5 = 102005. A null layout
        // hashes like layout 0, which Equals still tells apart.
        return (SlideMasterNumber.GetHashCode() * 100000) + (SlideLayoutNumber.GetValueOrDefault().GetHashCode() * 1000) + ShapeId.GetHashCode();
    }
}
