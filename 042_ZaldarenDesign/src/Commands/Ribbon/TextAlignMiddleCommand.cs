/*
 * Middle-alignment command using strip cell 1; text rotated in either direction shows the same
 * center caption.
 */
using Zaldaren.Design.Properties;
using Zaldaren.Enums;

namespace Zaldaren.Design.Commands.Ribbon;

public sealed class TextAlignMiddleCommand : TextAlignBaseCommand
{
    internal TextAlignMiddleCommand() : base(sharedImageIndex: 1, verticalAlign: VerticalAlign.Middle, textItems: [Properties.Resources.TextAlignMiddle, Properties.Resources.TextAlignCenter, Properties.Resources.TextAlignCenter])
    {

    }
}
