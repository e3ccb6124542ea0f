/*
 * Command that sets horizontal text direction, using the first cell of the direction strip and the
 * Horizontal caption.
 */
using Zaldaren.Design.Properties;
using Zaldaren.Enums;

namespace Zaldaren.Design.Commands.Ribbon;

public sealed class TextDirectionHorizontalCommand : TextDirectionBaseCommand
{
    internal TextDirectionHorizontalCommand() : base(sharedImageIndex: 0, textDirection: TextDirection.Horizontal) { }

    public override string Text => Properties.Resources.Horizontal;
}
