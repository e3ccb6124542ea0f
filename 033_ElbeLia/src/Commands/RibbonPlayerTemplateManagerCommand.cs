/*
 * Wraps the player template manager command with its own image, quick access key and refresh on
 * project changes. Execute defers to the base. Update runs the base logic but then always sets
 * Visible to false, so the button stays hidden.
 */
using Zaldaren.Design.Commands;
using Zaldaren.Resources;
using ElbeLia.Properties;
using Ribbon = Zaldaren.Design.Commands.Ribbon;

namespace ElbeLia.Commands;

public sealed class RibbonPlayerTemplateManagerCommand : PlayerTemplateManagerCommand
{
    internal RibbonPlayerTemplateManagerCommand()
    {
        Image = StockResources.GetSharedImage(StockImages.Player);
        Events = ProjectEvent.CurrentProjectChanged;
        QuickAccessKey = "PT";
    }

    public override string Text
    {
        get { return ElbeLia.Properties.Resources.Players; }
    }

    public override string ToolTipTitle
    {
        get { return ElbeLia.Properties.Resources.PlayersManagerToolTip; }
    }

    protected override void OnExecute(params object[] values)
    {
        base.OnExecute();
    }

    protected override void OnUpdate()
    {
        base.OnUpdate();
        Visible = false;
    }
}
