/*
 * Import command with resource text and tooltip, made enabled and visible on every update.
 */
namespace Zaldaren.Design.Commands;

using Resources = Zaldaren.Design.Properties.Resources;

public sealed class ImportCommand : BaseCommand
{
    internal ImportCommand()
    {
    }

    public override string Text => Resources.ImportCommandText;

    public override string ToolTipTitle => Resources.ImportCommandToolTipTitle;

    protected override void OnExecute(params object[] values)
    {
    }

    protected override void OnUpdate()
    {
        Enabled = true;
        Visible = true;
    }
}
