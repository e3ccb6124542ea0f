using System.Windows.Forms;
using Zaldaren.Design.Properties;
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Resources;

namespace Zaldaren.Design.Commands.Ribbon;

using Resources = Zaldaren.Design.Properties.Resources;

/// <summary>
/// Toggles whether the selected motion paths run from their end point to their start point.
/// </summary>
public sealed class ReversePathDirectionCommand : BaseCommand
{
    private ReversePathDirectionCommand()
    {
        Shortcut = Shortcut.None;
        Image = StockResources.GetSharedImage(StockImages.ReverseDirectionPathDirection);
        // No project events are listened to, so the state refreshes only when the ribbon asks for
        // an update.
        Events = ProjectEvent.None;
    }

    public override string Text => Resources.ReversePathDirectionCommandText;

    public override string ToolTipTitle => string.Empty;

    protected override void OnExecute(params object[] values)
    {
        AnimationContext.MotionReversePath = !AnimationContext.MotionReversePath;
    }

    protected override void OnUpdate()
    {
        Visible = true;
        Enabled = true;
        // The comparison with true makes a null value read as unchecked.
        Checked = AnimationContext.MotionReversePath == true;
    }
}
