/*
 * Resets the interaction state in the preview. The button is shown when interaction commands are
 * available and is enabled only when the preview is also ready.
 */
using Zaldaren.Resources;

namespace Zaldaren.Design.Commands.Ribbon;

public sealed class RibbonPreviewResetInteractionCommand : BaseCommand
{
	public override string Text => Zaldaren.Design.Properties.Resources.ResetInteractionPreviewName;

	public override string ToolTipTitle => Zaldaren.Design.Properties.Resources.ResetInteractionPreviewTooltip;

	public RibbonPreviewResetInteractionCommand()
	{
		base.Image = StockResources.GetSharedImage(StockImages.ReplayVideo);
		// Preview-ready changes are listened for because Enabled depends on the preview being
		// Ready.
		base.Events = ProjectEvent.ViewChanged | ProjectEvent.PreviewReadyChanged;
	}

	protected override void OnExecute(params object[] values)
	{
		BaseCommand.PreviewView.ResetInteraction();
	}

	protected override void OnUpdate()
	{
		base.Visible = BaseCommand.PreviewView.AreInteractionCommandsAvailable;
		base.Enabled = base.Visible && BaseCommand.PreviewView.Ready;
	}
}
