using Zaldaren.Design.Commands;
using Zaldaren.Resources;
using ElbeLia.Commands.TabCommands;
using ElbeLia.Properties;

namespace ElbeLia.Commands.FormViewCommands
{
	/// <summary>
	/// Removes the current question's media (picture or video) as one undo step.
	/// </summary>
	internal sealed class FormViewRemoveMediaCommand : BaseCommand
	{
		public override string Text
		{
			get { return Properties.Resources.QM_RemoveMediaCommandText; }
		}

		public override string ToolTipTitle
		{
			get { return Properties.Resources.QM_RemoveMediaCommandToolTip; }
		}

		public FormViewRemoveMediaCommand()
		{
			Image = StockResources.GetSharedImage(StockImages.Delete2_Alt2_16);
			Events = ProjectEvent.CurrentProjectChanged | ProjectEvent.ShapeSelectionChanged;
		}

		protected override void OnUpdate()
		{
			Visible = true;
			Enabled = RibbonTabQuestionCommand.GetInteraction()?.MediaShape != null;
		}

		protected override void OnExecute(params object[] values)
		{
			var interaction = RibbonTabQuestionCommand.GetInteraction();
			var media = interaction?.MediaShape;
			if (media == null)
				return;

			using (UndoManager.BeginUndoGrouping(Properties.Resources.QM_RemoveMediaCommandTransactionName))
			{
				FormViewAddPictureMenuItemCommand.RemoveMedia(interaction, media);
			}

			Forms.FormView.FormView.Instance.UpdateControls(false);
		}
	}
}
