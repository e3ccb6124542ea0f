using System.Linq;
using System.Threading.Tasks;
using Zaldaren.Configuration;
using Zaldaren.Design;
using Zaldaren.Design.Ai;
using Zaldaren.Design.Commands;
using Zaldaren.Design.Shapes;
using Zaldaren.Resources;
using ElbeLia.Commands.TabCommands;
using ElbeLia.Forms.FormView.QuestionControls;
using ElbeLia.Properties;
using ElbeLia.Shapes;

namespace ElbeLia.Commands.FormViewCommands
{
	/// <summary>
	/// Makes an AI image the current question's media. The image comes from the AI image command
	/// (the "InsertAiImage" command, as IAiImageProvider), as the import of an AI image does.
	/// </summary>
	internal sealed class FormViewAddAiImageCommand : AsyncBaseCommand
	{
		public override string Text => Properties.Resources.InsertAiImageCommandText;

		public override string ToolTipTitle => Properties.Resources.FormViewAddAiImageCommandToolTip;

		public FormViewAddAiImageCommand()
		{
			Image = StockResources.GetSharedImage(StockImages.Picture);
		}

		protected override void OnUpdate()
		{
			Visible = Features.AiAssistantSubscription.IsAvailable();
			Enabled = true;
		}

		protected override async Task OnExecuteAsync(params object[] values)
		{
			var images = await ((IAiImageProvider)Command.GetCommand("InsertAiImage")).GetImagesAsync(false).ConfigureAwait(true);
			var image = images.FirstOrDefault();
			if (image == null)
				return;

			using (UndoManager.BeginUndoGrouping(Properties.Resources.QM_AddPictureCommandTransactionName))
			{
				QuestionControlBase.EnsureRootSlide();
				IInteractionBaseShape interaction = RibbonTabQuestionCommand.GetInteraction();
				if (interaction == null)
					return;

				var picture = ShapeFactory.CreateShape<IPictureShape>(shape =>
					shape.Initialize(ProjectProvider.CurrentSlideBase, image.Image, image.ShortDescription));
				if (picture.Asset is { } asset)
					asset.GenerationData = image.AiGenerationData;

				FormViewAddPictureMenuItemCommand.SetMedia(interaction, picture);
			}
		}
	}
}
