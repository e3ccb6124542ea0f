/*
 * An immutable pair, set once by the internal constructor, made of a rotation value and the
 * OriginAndRotation to use for the shape's new position.
 */
using Zaldaren.Drawing;

namespace Zaldaren.Design;

internal class DialIndicatorRotationPosition
{
    private readonly int rotationValue;
    private readonly OriginAndRotation newShapePosition;

    internal int RotationValue => rotationValue;

    internal OriginAndRotation NewShapePosition => newShapePosition;

    internal DialIndicatorRotationPosition(int rotationValue, OriginAndRotation newShapePosition)
    {
        this.rotationValue = rotationValue;
        this.newShapePosition = newShapePosition;
    }
}
