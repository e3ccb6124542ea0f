/*
 * Shape-styles chunk for buttons. It changes only the caption, keeps the base's image, key and
 * format action, and starts visible.
 */
using Zaldaren.Design.Properties;

namespace Zaldaren.Design.Commands.Ribbon;

using Resources = Zaldaren.Design.Properties.Resources;

public sealed class RibbonChunkButtonStylesCommand : RibbonChunkShapeStylesCommandBase
{
    internal RibbonChunkButtonStylesCommand()
    {
        Visible = true;
    }

    public override string Text => Resources.ButtonStyles;
}
