/*
 * Toggles the animation context's relative-start-point flag for motion paths and shows that flag
 * as the button's checked state.
 */
using System.Windows.Forms;
using Zaldaren.Design.Properties;
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Resources;

namespace Zaldaren.Design.Commands.Ribbon;

using Resources = Zaldaren.Design.Properties.Resources;

public sealed class RelativeStartPointCommand : BaseCommand
{
    private RelativeStartPointCommand()
    {
        // There is no shortcut and no project event, so the state comes only from the shared
        // animation context on each update.
        Shortcut = Shortcut.None;
        Image = global::Zaldaren.Resources.Properties.Resources.RelativeStartPoint16x16;
        Events = ProjectEvent.None;
    }

    public override string Text => Resources.RelativeStartPointCommandText;

    public override string ToolTipTitle => string.Empty;

    protected override void OnExecute(params object[] values)
    {
        // Each execution flips the flag, so two clicks restore the previous value.
        AnimationContext.MotionRelativeStartPoint = !AnimationContext.MotionRelativeStartPoint;
    }

    protected override void OnUpdate()
    {
        Visible = true;
        Enabled = true;
        Checked = AnimationContext.MotionRelativeStartPoint == true;
    }
}
