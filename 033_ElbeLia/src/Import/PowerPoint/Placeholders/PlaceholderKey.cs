/*
 * Builds a comparison key from a shape's placeholder type and index, used to find the parent
 * placeholder that a slide or layout placeholder inherits from.
 */
using ElbeLia.Import.PowerPoint.OpenXml;
using ElbeLia.Import.PowerPoint.Shapes;

namespace ElbeLia.Import.PowerPoint.Placeholders;

internal class PlaceholderKey
{
    public static PlaceholderKey FromShapelike(Shapelike shapelike)
    {
        DocumentFormat.OpenXml.Presentation.PlaceholderShape placeholderShape = shapelike?.PlaceholderData;

        // Shapes that are not placeholders produce no key.
        if (placeholderShape == null) 
            return null;

        return new PlaceholderKey(placeholderShape);
    }

    public DocumentFormat.OpenXml.Presentation.PlaceholderValues Type { get; }
    public uint? Index { get; }

    public PlaceholderKey(DocumentFormat.OpenXml.Presentation.PlaceholderShape placeholderData)
    {
        // A missing type attribute is treated as Object, and a missing index stays null.
        Type = placeholderData.Type.Nullable() ?? DocumentFormat.OpenXml.Presentation.PlaceholderValues.Object;
        Index = placeholderData.Index.Nullable();
    }

    public bool FullMatch(PlaceholderKey childPlaceholderKey) 
        => TypeMatch(childPlaceholderKey) && childPlaceholderKey.Index == Index;

    public bool TypeMatch(PlaceholderKey childPlaceholderKey) 
        => TypeMatch(Type, childPlaceholderKey.Type);

    /// <summary>
    /// Object and Body match in both directions, but a Title parent accepts a CenteredTitle child
    /// and not the reverse.
    /// </summary>
    public static bool TypeMatch(DocumentFormat.OpenXml.Presentation.PlaceholderValues? parentType, DocumentFormat.OpenXml.Presentation.PlaceholderValues? childType)
        => parentType == childType ||
           parentType == DocumentFormat.OpenXml.Presentation.PlaceholderValues.Object && childType == DocumentFormat.OpenXml.Presentation.PlaceholderValues.Body ||
           parentType == DocumentFormat.OpenXml.Presentation.PlaceholderValues.Body && childType == DocumentFormat.OpenXml.Presentation.PlaceholderValues.Object ||
           parentType == DocumentFormat.OpenXml.Presentation.PlaceholderValues.Title && childType == DocumentFormat.OpenXml.Presentation.PlaceholderValues.CenteredTitle;
}
