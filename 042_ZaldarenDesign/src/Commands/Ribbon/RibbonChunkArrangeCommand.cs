/*
 * Base class for the arrange chunks. It supplies the Arrange and Align caption and a shared stock
 * image, and its protected constructor leaves creation to subclasses.
 */
using Zaldaren.Design.Properties;
using Zaldaren.Resources;

namespace Zaldaren.Design.Commands.Ribbon;

using Resources = Zaldaren.Design.Properties.Resources;

public class RibbonChunkArrangeCommand : RibbonChunkCommand
{
    public override string Text => Resources.ArrangeAndAlign;

    protected RibbonChunkArrangeCommand()
    {
        Image = StockResources.GetSharedImage(StockImages.LeftToRightPartialTextAlternating);
    }
}
