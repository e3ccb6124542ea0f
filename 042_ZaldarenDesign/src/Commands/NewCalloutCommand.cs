/*
 * Callout command that is enabled whenever a project is open and a slide is current, and is always
 * visible.
 */
using Zaldaren.Windows.Forms;
namespace Zaldaren.Design.Commands;

public sealed class NewCalloutCommand : BaseCommand
{
	internal NewCalloutCommand()
	{
        Shortcut = System.Windows.Forms.Shortcut.None;
		Events = ProjectEvent.CurrentProjectChanged | ProjectEvent.CurrentSlideChanged;		

	}

	public override string Text => Design.Properties.Resources.NewCalloutCommandText;

	public override string ToolTipTitle => Design.Properties.Resources.NewCalloutCommandToolTipTitle;

	protected override void OnExecute(params object[] values)
	{
	}

	protected override void OnUpdate()
	{
		// Unlike the view-gated commands, this check ignores the current view, and ViewChanged is
		// not among the events listed in the constructor.
		Enabled = HasProject && ProjectProvider.CurrentSlide != null;
		Visible = true;
	}

}
