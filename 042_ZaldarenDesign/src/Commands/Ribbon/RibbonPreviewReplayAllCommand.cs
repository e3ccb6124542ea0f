/*
 * Replays the whole preview. The button is enabled whenever the preview's default commands are
 * available, and it subscribes to no project events.
 */
using Zaldaren.Design.UI;
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Resources;

namespace Zaldaren.Design.Commands.Ribbon;

public class RibbonPreviewReplayAllCommand : BaseCommand
{
	/// <summary>
	/// The text is looked up by key from the stock resources, not through a typed resource
	/// property.
	/// </summary>
	public override string Text => StockResources.GetString("ReplayAll");

	public override string ToolTipTitle => string.Empty;

	protected RibbonPreviewReplayAllCommand()
	{
		base.Events = ProjectEvent.None;
	}

	protected override void OnExecute(params object[] values)
	{
		BaseCommand.PreviewView.ReplayAll();
	}

	protected override void OnUpdate()
	{
		base.Enabled = BaseCommand.PreviewView.AreDefaultCommandsAvailable;
		base.Visible = true;
	}
}
