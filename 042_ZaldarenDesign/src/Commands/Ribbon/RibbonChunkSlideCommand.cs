/*
 * Slide chunk with a slide-sticker image and a caption from the shared resource assembly.
 * Executing calls the base's empty OnExecute body.
 */
using Zaldaren.Resources;
using Zaldaren.Resources.Properties;

namespace Zaldaren.Design.Commands.Ribbon;

using Resources = Zaldaren.Resources.Properties.Resources;

public class RibbonChunkSlideCommand : RibbonChunkCommand
{
    public RibbonChunkSlideCommand()
    {
        Image = StockResources.GetSharedImage(StockImages.SlideSticker);
    }

    public override string Text => Resources.Slide;

    protected override void OnExecute(params object[] values)
    {
        base.OnExecute();
    }
}
