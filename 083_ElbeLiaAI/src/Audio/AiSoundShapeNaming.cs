/*
 * Assigns a trimmed base name to a composite sound as both its type name and its recorded auto
 * name. A replaced shape is renamed only while its ID-less name still equals that recorded auto
 * name.
 */
using Design = Zaldaren.Design;
using Zaldaren.Design.Shapes;

namespace ElbeLia.AI.Audio;

/// <summary>
/// Names AI-generated audio shapes.
/// </summary>
internal static class AiSoundShapeNaming
{
    public static void SetBaseName(ICompositeSound shape, string baseName)
    {
        string normalizedBaseName = baseName.Trim();
        shape.TypeName = normalizedBaseName;
        // Runs after TypeName is assigned, and is skipped when the shape has no Shapes collection.
        shape.Shapes?.SetDefaultID(shape);
        shape.AutoTypeName = normalizedBaseName;
    }

    public static bool TryRenameReplaced(Zaldaren.Design.IShape shape, string baseName)
    {
        if (shape is not ICompositeSound compositeShape ||
            string.IsNullOrWhiteSpace(baseName) ||
            string.IsNullOrEmpty(compositeShape.AutoTypeName) ||
            compositeShape.TypeNameWithoutId != compositeShape.AutoTypeName)
        {
            return false;
        }

        SetBaseName(compositeShape, baseName);
        return true;
    }
}
