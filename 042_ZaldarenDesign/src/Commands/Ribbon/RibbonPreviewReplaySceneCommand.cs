/*
 * Replays the current scene in the preview. The button is always visible and is enabled whenever
 * the preview's default commands are available.
 */
using Zaldaren.Design.UI;
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Resources;

namespace Zaldaren.Design.Commands.Ribbon;

public class RibbonPreviewReplaySceneCommand : BaseCommand
{
	public override string Text => Zaldaren.Resources.Properties.Resources.ReplayScene;

	public override string ToolTipTitle => string.Empty;

	protected RibbonPreviewReplaySceneCommand()
	{
		// No project events are set here.
		base.Events = ProjectEvent.None;
	}

	protected override void OnExecute(params object[] values)
	{
		BaseCommand.PreviewView.ReplayScene();
	}

	protected override void OnUpdate()
	{
		base.Enabled = BaseCommand.PreviewView.AreDefaultCommandsAvailable;
		base.Visible = true;
	}
}
