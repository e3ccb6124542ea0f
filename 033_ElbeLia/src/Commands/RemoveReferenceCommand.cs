/*
 * Ribbon item labelled as a reference removal with a clear-all icon. Each update makes it visible
 * and enabled.
 */
using Zaldaren.Design.Commands;
using Zaldaren.Resources;
using ElbeLia.Properties;
using Resources = ElbeLia.Properties.Resources;

namespace ElbeLia.Commands;

public sealed class RemoveReferenceCommand : BaseCommand
{
    internal RemoveReferenceCommand()
    {
        Image = StockResources.GetSharedImage(StockImages.ClearAll16);
        Enabled = true;
    }

    public override string Text => Resources.AndRemoveSpaceReference;

    public override string ToolTipTitle => string.Empty;

    protected override void OnExecute(params object[] values)
    {
    }
    protected override void OnUpdate()
    {
        Visible = true;
        // Visible was just set to true, so Enabled becomes true as well.
        Enabled = Visible;
    }
}
