/*
 * Command with empty text whose execute only opens the new free-form interaction dialog; its
 * update changes no enabled or visible state.
 */
using Zaldaren.Design.Commands;
using ElbeLia.Forms.NewFreeFormInteraction;

namespace ElbeLia.Commands;

public sealed class InsertFreeFormInteractionDialogCommand : BaseCommand
{
	public override string Text => string.Empty;

	public override string ToolTipTitle => string.Empty;

	private InsertFreeFormInteractionDialogCommand()
	{
	}

	protected override void OnExecute(params object[] values)
	{
		NewFreeFormInteractionDialog.ShowNewFreeFormInteractionDialog();
	}

	protected override void OnUpdate()
	{
	}
}
