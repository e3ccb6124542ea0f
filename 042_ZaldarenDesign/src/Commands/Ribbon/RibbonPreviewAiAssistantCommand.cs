/*
 * Shows or hides the AI assistant chat in the preview view.
 */
using Zaldaren.Resources;
using Zaldaren.Configuration;
using Zaldaren.Design.UI;

namespace Zaldaren.Design.Commands.Ribbon;

internal class RibbonPreviewAiAssistantCommand : BaseCommand
{
	public override string Text => Zaldaren.Resources.Properties.Resources.PreviewAiAssistant;

	public override string ToolTipTitle => Zaldaren.Resources.Properties.Resources.PreviewAiAssistantTooltip;

	public RibbonPreviewAiAssistantCommand()
	{
		base.Image = StockResources.GetSharedImage(StockImages.AiAssistant);
		base.Events = ProjectEvent.ViewChanged | ProjectEvent.PreviewReadyChanged;
	}

	protected override void OnExecute(params object[] values)
	{
		BaseCommand.MainForm.PreviewView.ToggleChat();
	}

	protected override void OnUpdate()
	{
		// Enabled only in a ready preview with a project. Visibility depends only on the
		// subscription feature, so the button can appear disabled outside the preview.
		base.Enabled = BaseCommand.HasProject && BaseCommand.View == ViewType.Preview && BaseCommand.PreviewView.Ready && Features.AiAssistantSubscription.IsAvailable();
		base.Visible = Features.AiAssistantSubscription.IsAvailable();
	}
}
