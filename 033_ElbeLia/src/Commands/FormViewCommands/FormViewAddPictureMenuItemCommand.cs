using Zaldaren.Design;
using Zaldaren.Design.Commands;
using Zaldaren.Design.Shapes;
using Zaldaren.Enums;
using Zaldaren.Resources;
using ElbeLia.Commands.TabCommands;
using ElbeLia.Forms.FormView.QuestionControls;
using ElbeLia.Properties;
using ElbeLia.Shapes;

namespace ElbeLia.Commands.FormViewCommands
{
	/// <summary>
	/// Replaces the current question's media with a picture picked from disk, as a single undoable
	/// step; the media commands of the form view share its way of swapping the question's media.
	/// </summary>
	internal sealed class FormViewAddPictureMenuItemCommand : BaseCommand
	{
		public override string Text
		{
			get { return Properties.Resources.QM_AddPictureCommandText; }
		}

		public override string ToolTipTitle
		{
			get { return Properties.Resources.QM_AddPictureCommandToolTip; }
		}

		public FormViewAddPictureMenuItemCommand()
		{
			Image = StockResources.GetSharedImage(StockImages.InsertPictureFromFileIcon16);
		}

		protected override void OnUpdate()
		{
			Visible = true;
			Enabled = true;
		}

		protected override void OnExecute(params object[] values)
		{
			var browser = new MediaBrowser { Mode = MediaBrowseMode.RasterAndVector };
			if (!browser.Browse(out string fileName))
				return;

			using (UndoManager.BeginUndoGrouping(Properties.Resources.QM_AddPictureCommandTransactionName))
			{
				QuestionControlBase.EnsureRootSlide();
				IInteractionBaseShape interaction = RibbonTabQuestionCommand.GetInteraction();
				if (interaction == null)
					return;

				// SVG files become vector shapes, every other file a picture, as on the slide.
				IShape picture = AssetTypeCalculator.ExtractAssetType(fileName) == AssetType.Svg
					? ShapeFactory.CreateShape<IVectorGraphicShape>(shape => shape.Initialize(ProjectProvider.CurrentSlideBase, fileName))
					: ShapeFactory.CreateShape<IPictureShape>(shape => shape.Initialize(ProjectProvider.CurrentSlideBase, fileName));
				SetMedia(interaction, picture);
			}
		}

		/// <summary>
		/// Makes the new shape the question's media: the old media is removed, the new one raised
		/// to the front and positioned by the interaction, and the form view refreshed.
		/// </summary>
		public static void SetMedia(IInteractionBaseShape interaction, IShape newMediaShape)
		{
			if (newMediaShape == null)
				return;

			IShape oldMedia = interaction.MediaShape;
			if (oldMedia != null)
				RemoveMedia(interaction, oldMedia);

			newMediaShape.BringToFront();
			interaction.PositionMediaShape(newMediaShape);
			Forms.FormView.FormView.Instance.UpdateControls(false);
		}

		/// <summary>
		/// Takes the media shape off the question and out of its shapes.
		/// </summary>
		public static void RemoveMedia(IInteractionBaseShape interaction, IShape media)
		{
			if (interaction.MediaShape == media)
				interaction.MediaShape = null;

			media.Shapes?.Remove(media);
		}
	}
}
