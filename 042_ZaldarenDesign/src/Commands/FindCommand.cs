/*
 * Find command with its image, caption and tooltip title from resources. Its update step always
 * leaves it hidden and disabled.
 */
using Zaldaren.Resources;
using Zaldaren.Windows.Forms;

namespace Zaldaren.Design.Commands;

[Command("Find")]
public sealed class FindCommand : BaseCommand
{
    internal FindCommand()
    {
        Image = StockResources.GetSharedImage(StockImages.FindTextCommand);
    }

    public override string Text
    {
        get { return Design.Properties.Resources.FindCommandText; }
    }

    public override string? ToolTipTitle
    {
        get { return Design.Properties.Resources.FindCommandToolTipTitle; }
    }

    protected override void OnExecute(params object?[]?values)
    {
    }

    protected override void OnUpdate()
    {
        Enabled = false;
        Visible = false;
    }
}
