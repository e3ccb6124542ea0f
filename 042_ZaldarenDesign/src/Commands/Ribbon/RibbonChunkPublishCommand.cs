/*
 * Publish chunk, created only through subclasses, that also refreshes when the view changes.
 */
using Zaldaren.Design.Properties;
using Zaldaren.Resources;

namespace Zaldaren.Design.Commands.Ribbon;

using Resources = Zaldaren.Design.Properties.Resources;
using Zaldaren.Design.UI;

public class RibbonChunkPublishCommand : RibbonChunkCommand
{
    protected RibbonChunkPublishCommand()
    {
        Image = StockResources.GetSharedImage(StockImages.SolidCayenne);

        Events |= ProjectEvent.ViewChanged;
    }

    public override string Text => Resources.Publish;

    public override string ToolTipTitle => string.Empty;

    protected override void OnExecute(params object[] values)
    {
        base.OnExecute();
    }

    protected override void OnUpdate()
    {
        base.OnUpdate();

        // The base sets Visible to true first, and this line hides the chunk in the Campfire and
        // preview-context views. Enabled stays true in those views.
        Visible = View != ViewType.Campfire && View != ViewType.PreviewContext;
    }
}
