/*
 * Marks a shape's size and location as user-defined; a character state calls this for its default
 * shape.
 */
using Zaldaren.Design.Shapes;
using Zaldaren.Model;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.Design.Characters;

internal static class CharacterShapeStateInitializer
{
    public static void Initialize(IShape shape)
    {
        ((IShapeItem) shape).UserDefinedSize = true;
        ((IShapeItem) shape).UserDefinedLocation = true;
    }
}
