/*
 * Clip art command with no execute behavior. Its state is refreshed on project or slide changes:
 * enabled only in slide view and always visible.
 */
namespace Zaldaren.Design.Commands;

using Resources = Zaldaren.Design.Properties.Resources;

using Zaldaren.Design.Properties;
using Zaldaren.Windows.Forms;

public sealed class ClipArtCommand : BaseCommand
{
    internal ClipArtCommand()
    {
        this.Events = ProjectEvent.CurrentProjectChanged |
                      ProjectEvent.CurrentSlideChanged;
    }

    public override string Text => Resources.ClipArtCommandText;

    public override string ToolTipTitle => Resources.InsertClipArt;

    protected override void OnExecute(params object[] values)
    {
    }

    protected override void OnUpdate()
    {
        this.Enabled = View == Views.Slide;
        this.Visible = true;
    }
}
