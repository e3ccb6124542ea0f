/*
 * Media chunk showing a movie image and the media caption. Executing calls the base's empty
 * OnExecute, so a click runs no action.
 */
using Zaldaren.Design.Properties;
using Zaldaren.Resources;

namespace Zaldaren.Design.Commands.Ribbon;

using Resources = Zaldaren.Design.Properties.Resources;

public sealed class RibbonChunkMediaCommand : RibbonChunkCommand
{
    internal RibbonChunkMediaCommand()
    {
        Image = StockResources.GetSharedImage(StockImages.Movie);
    }
    public override string Text => Resources.Media;

    protected override void OnExecute(params object[] values)
    {
        base.OnExecute();
    }
}
