/*
 * Command that sets Rotated270 text direction, drawing its icon from the third cell (index 2) of
 * the direction strip.
 */
using Zaldaren.Design.Properties;
using Zaldaren.Enums;

namespace Zaldaren.Design.Commands.Ribbon;

public sealed class TextDirectionRotate270Command : TextDirectionBaseCommand
{
    internal TextDirectionRotate270Command() : base(sharedImageIndex: 2, textDirection: TextDirection.Rotated270) { }

    public override string Text => Properties.Resources.RotateTwoSeventy;
}
