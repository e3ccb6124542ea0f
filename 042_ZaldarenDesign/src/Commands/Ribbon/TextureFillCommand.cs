/*
 * Ribbon command that shows the texture-fill caption and shared icon with an empty tooltip title.
 * Updating always leaves it enabled and visible, whatever the selection.
 */
using Zaldaren.Design.Properties;
using Zaldaren.Resources;

namespace Zaldaren.Design.Commands.Ribbon;

public sealed class TextureFillCommand : BaseCommand
{
    internal TextureFillCommand()
    {
        Image = StockResources.GetSharedImage(StockImages.TextureFillCommandIcon20);
    }

    public override string Text => Properties.Resources.TextureFillCommandText;

    public override string ToolTipTitle => string.Empty;

    protected override void OnExecute(params object[] values)
    {

    }

    protected override void OnUpdate()
    {
        Enabled = true;
        Visible=true;
    }
}
