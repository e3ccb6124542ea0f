/*
 * Bottom-alignment command using strip cell 2, with captions for horizontal, 90-degree and
 * 270-degree text in that order.
 */
using Zaldaren.Design.Properties;
using Zaldaren.Enums;

namespace Zaldaren.Design.Commands.Ribbon;

public sealed class TextAlignBottomCommand : TextAlignBaseCommand
{
    internal TextAlignBottomCommand() : base(sharedImageIndex: 2, verticalAlign: VerticalAlign.Bottom, textItems: [Properties.Resources.TextAlignBottom, Properties.Resources.TextAlignLeft, Properties.Resources.TextAlignRight]) { }
}
