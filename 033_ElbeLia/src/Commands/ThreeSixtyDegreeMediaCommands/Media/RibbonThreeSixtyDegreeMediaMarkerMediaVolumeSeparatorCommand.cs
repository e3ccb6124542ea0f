/*
 * Defines a command that does nothing on execute, has empty text and tooltip, and is always
 * visible.
 */
namespace ElbeLia.Commands.ThreeSixtyDegreeMediaCommands.Media;

using System.Windows.Forms;
using Zaldaren.Design.Commands;

public sealed class RibbonThreeSixtyDegreeMediaMarkerMediaVolumeSeparatorCommand : BaseCommand
{
    public RibbonThreeSixtyDegreeMediaMarkerMediaVolumeSeparatorCommand()
    {
        Events = ProjectEvent.None;
    }

    public override string Text
    {
        get { return string.Empty; }
    }

    public override string ToolTipTitle
    {
        get { return string.Empty; }
    }

    protected override void OnExecute(params object[] values)
    {
    }

    protected override void OnUpdate()
    {
        // Every update forces Visible on and leaves Enabled untouched.
        Visible = true;
    }
}
