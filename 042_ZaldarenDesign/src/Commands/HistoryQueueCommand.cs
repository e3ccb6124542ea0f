/*
 * Status entry with the fixed text "History: N/A". It listens to no project events and is kept
 * hidden, in the constructor and again as disabled and hidden on every update.
 */
using System.Windows.Forms;

namespace Zaldaren.Design.Commands;

public sealed class HistoryQueueCommand : BaseCommand
{
    internal HistoryQueueCommand()
    {
        Shortcut = Shortcut.None;
        Events = ProjectEvent.None;
        Visible = false;
    }

    public override string Text => "History: N/A";

    public override string ToolTipTitle => string.Empty;

    protected override void OnExecute(params object[] values)
    {
    }

    protected override void OnUpdate()
    {
        Enabled = false;
        Visible = false;
    }
}
