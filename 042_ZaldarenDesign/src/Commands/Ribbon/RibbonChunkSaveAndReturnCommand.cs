/*
 * Save-and-return chunk with an exit image that is enabled but kept hidden. Both the constructor
 * and OnUpdate hide it, and OnUpdate skips the base rule.
 */
using Zaldaren.Design.Properties;
using Zaldaren.Resources;

namespace Zaldaren.Design.Commands.Ribbon;

using Resources = Zaldaren.Design.Properties.Resources;

public sealed class RibbonChunkSaveAndReturnCommand : RibbonChunkCommand
{
    internal RibbonChunkSaveAndReturnCommand()
    {
        Image = StockResources.GetSharedImage(StockImages.ExitGreen);
        Enabled = true;
        Visible = false;
    }

    public override string Text => Resources.RibbonChunkSaveAndReturnCommandText;

    protected override void OnExecute(params object[] values)
    {
        base.OnExecute();
    }

    protected override void OnUpdate()
    {
        Visible = false;
    }
}
