using Zaldaren.Design.Properties;
using Zaldaren.Resources;

namespace Zaldaren.Design.Commands.Ribbon;

/// <summary>
/// Gradient fill entry of the fill popup, which opens its gradient gallery; always enabled and
/// visible, executing it does nothing.
/// </summary>
public sealed class GradientFillCommand : BaseCommand
{
    internal GradientFillCommand()
    {
        Image = StockResources.GetSharedImage(StockImages.GradientFill);
    }

    public override string Text => Properties.Resources.GradientFillCommandText;

    public override string ToolTipTitle => string.Empty;

    protected override void OnExecute(params object[] values)
    {

    }

    protected override void OnUpdate()
    {
        // This skips the base update, so no selection state can disable or hide the entry.
        Enabled = true;
        Visible=true;
    }
}
