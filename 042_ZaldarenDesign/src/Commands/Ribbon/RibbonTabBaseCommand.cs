/*
 * Base for ribbon tab commands. A tab starts hidden with an empty label and tooltip, and executing
 * it does nothing. On each update it stays enabled and becomes visible unless the view is the
 * player, video or video editor view.
 */
using Zaldaren.Design.Toolbox;
using Zaldaren.Design.UI;
using Zaldaren.Windows.Forms;
using System.Windows.Forms;

namespace Zaldaren.Design.Commands.Ribbon;

public class RibbonTabBaseCommand : BaseCommand
{
    protected RibbonTabBaseCommand()
    {
        Visible = false;
        Enabled = true;
        Events = ProjectEvent.ViewChanged;
    }

    public override string Text => string.Empty;

    public override string? ToolTipTitle => string.Empty;

    protected override void OnExecute(params object?[] values)
    {
    }

    protected override void OnUpdate()
    {
        Enabled = true;
        // For example, the tab is hidden in the video editor view and shown in the edit view.
        Visible = (View != ZaldarenView.PlayerView) && (View != ZaldarenView.VideoView) &&
            (View != ZaldarenView.VideoEditor);
    }
}
