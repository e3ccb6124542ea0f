/*
 * Images chunk with a black image icon. Executing calls the base's empty OnExecute, and the base
 * update rule keeps it enabled and visible.
 */
using Zaldaren.Design.Properties;
using Zaldaren.Resources;

namespace Zaldaren.Design.Commands.Ribbon;

using Resources = Zaldaren.Design.Properties.Resources;

/// <summary>
/// Represents the images chunk command.
/// </summary>
public sealed class RibbonChunkImagesCommand : RibbonChunkCommand
{
    internal RibbonChunkImagesCommand()
    {
        Image = StockResources.GetSharedImage(StockImages.ImageBlack16);
    }
    public override string Text => Resources.Images;

    protected override void OnExecute(params object[] values)
    {
        base.OnExecute();
    }
}
