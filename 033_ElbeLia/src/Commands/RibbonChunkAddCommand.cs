/*
 * Chunk command with a bookmark icon and the Add label.
 */
using Zaldaren.Resources;
using Resources = ElbeLia.Properties.Resources;
using Zaldaren.Design.Commands.Ribbon;

namespace ElbeLia.Commands;

public sealed class RibbonChunkAddCommand : RibbonChunkCommand
{
    RibbonChunkAddCommand()
    {
        Image = StockResources.GetSharedImage(StockImages.UnsetBookmark16);
    }

    public override string Text => Resources.Add;

    public override string ToolTipTitle => string.Empty;

    protected override void OnExecute(params object[] values)
    {
        // The values are not forwarded; the base runs with an empty argument list.
        base.OnExecute();
    }
}
