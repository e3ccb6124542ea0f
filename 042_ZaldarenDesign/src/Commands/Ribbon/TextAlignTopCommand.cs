/*
 * Top-alignment command using strip cell 0; for 90 and 270 degree text its captions become the
 * right and left labels respectively.
 */
using Zaldaren.Design.Properties;
using Zaldaren.Enums;

namespace Zaldaren.Design.Commands.Ribbon;

public sealed class TextAlignTopCommand : TextAlignBaseCommand
{
    internal TextAlignTopCommand() : base(sharedImageIndex: 0, verticalAlign: VerticalAlign.Top, textItems: [Properties.Resources.TextAlignTop, Properties.Resources.TextAlignRight, Properties.Resources.TextAlignLeft])
    {

    }
}
