/*
 * Shape-styles chunk for radio buttons. It changes only the caption and keeps the base's gear
 * image, key and format-shape action.
 */
using Zaldaren.Design.Properties;

namespace Zaldaren.Design.Commands.Ribbon;

using Resources = Zaldaren.Design.Properties.Resources;

public sealed class RibbonChunkRadioButtonStylesCommand : RibbonChunkShapeStylesCommandBase
{
    internal RibbonChunkRadioButtonStylesCommand()
    {
    }

    public override string Text => Resources.RadioStyles;
}
