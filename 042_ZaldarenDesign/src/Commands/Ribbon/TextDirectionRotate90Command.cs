/*
 * Command that sets Rotated90 text direction, drawing its icon from the middle cell (index 1) of
 * the direction strip.
 */
using Zaldaren.Design.Properties;
using Zaldaren.Enums;

namespace Zaldaren.Design.Commands.Ribbon;

public sealed class TextDirectionRotate90Command : TextDirectionBaseCommand
{
    internal TextDirectionRotate90Command() : base(sharedImageIndex: 1, textDirection: TextDirection.Rotated90) { }

    public override string Text => Properties.Resources.RotateNinety;
}
