/*
 * Text chunk with a bug stock image and the text caption. Executing calls the base OnExecute,
 * whose body is empty.
 */
using Zaldaren.Design.Properties;
using Zaldaren.Resources;

namespace Zaldaren.Design.Commands.Ribbon;

using Resources = Zaldaren.Design.Properties.Resources;

public sealed class RibbonChunkTextCommand : RibbonChunkCommand
{
    internal RibbonChunkTextCommand()
    {
        Image = StockResources.GetSharedImage(StockImages.Bug);
    }

    public override string Text => Resources.Text;

    protected override void OnExecute(params object[] values)
    {
        base.OnExecute();
    }
}
