/*
 * Shape-styles chunk for check boxes. This constructor runs after the base one, so its checked-box
 * image replaces the base's gear image.
 */
using Zaldaren.Design.Properties;
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Resources;

namespace Zaldaren.Design.Commands.Ribbon;

using Resources = Zaldaren.Design.Properties.Resources;

public sealed class RibbonChunkCheckBoxStylesCommand : RibbonChunkShapeStylesCommandBase
{
    internal RibbonChunkCheckBoxStylesCommand()
    {
        Image = StockResources.GetSharedImage(StockImages.CheckBoxChecked);
    }
    public override string Text => Resources.CheckStyles;
}
