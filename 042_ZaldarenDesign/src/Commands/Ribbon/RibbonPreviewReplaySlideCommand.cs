/*
 * Replays the current slide in the preview. The button is shown only when the default preview
 * commands are available, and it is enabled only when the preview is also ready.
 */
using Zaldaren.Design.UI;
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Resources;

namespace Zaldaren.Design.Commands.Ribbon;

public class RibbonPreviewReplaySlideCommand : BaseCommand
{
	public override string Text => Zaldaren.Resources.Properties.Resources.ReplaySlide;

	public override string ToolTipTitle => string.Empty;

	protected RibbonPreviewReplaySlideCommand()
	{
		base.Image = StockResources.GetSharedImage(StockImages.ReplaySlide);
		// A derived command can replace this event set after this constructor has run.
		base.Events = ProjectEvent.None;
	}

	protected override void OnExecute(params object[] values)
	{
		BaseCommand.PreviewView.ReplaySlide();
	}

	protected override void OnUpdate()
	{
		base.Visible = BaseCommand.PreviewView.AreDefaultCommandsAvailable;
		base.Enabled = base.Visible && BaseCommand.PreviewView.Ready;
	}
}
