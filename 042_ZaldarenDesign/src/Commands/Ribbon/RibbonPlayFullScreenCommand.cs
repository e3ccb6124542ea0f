/*
 * Checkable toggle for playing the selected video full screen. It is enabled only when there is a
 * project and a selected video.
 */
using Zaldaren.Design.UI;
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Resources;

namespace Zaldaren.Design.Commands.Ribbon;

public sealed class RibbonPlayFullScreenCommand : BaseCommand
{
	public override string Text => Zaldaren.Design.Properties.Resources.PlayFullScreen;

	public override string ToolTipTitle => Zaldaren.Resources.Properties.Resources.PlayFullScreenToolTip;

	internal RibbonPlayFullScreenCommand()
	{
		base.Events = ProjectEvent.CurrentProjectChanged | ProjectEvent.CurrentSlideChanged | ProjectEvent.ShapeSelectionChanged;
		base.Enabled = false;
		base.Visible = true;
		base.QuickAccessKey = "C";
	}

	protected override void OnExecute(params object[] values)
	{
		// Unlike the zoom and sound toggles, this flip is not wrapped in an undo group.
		FormatterContext.PlayMovieFullScreen = !FormatterContext.PlayMovieFullScreen;
		Update();
	}

	protected override void OnCheckChanged(System.EventArgs e)
	{
		Execute();
	}

	protected override void OnUpdate()
	{
		base.Visible = true;
		base.Enabled = BaseCommand.HasProject && FormatterContext.Video != null;
		// Checked only when the button is enabled and the flag is on, so a disabled button never
		// shows as checked.
		base.Checked = base.Enabled && FormatterContext.PlayMovieFullScreen;
	}
}
