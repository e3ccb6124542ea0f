/*
 * Lets the user pick a video file and, as one undo step, puts it in place of the current question
 * interaction's media. OnExecute gets the file name from the RibbonMovieFromFile browse dialog and
 * leaves the insertion to that same registered command. It then removes the old media, places the
 * new shape and refreshes FormView. Last, it dispatches caption and alt-text messages for the new
 * asset.
 */
using static Zaldaren.Design.AssetMessages;
using System.Collections.Generic;
using System.Windows.Forms;

using Zaldaren.ApplicationDispatcher;
using Zaldaren.Design;
using Zaldaren.Design.Commands;
using Zaldaren.Design.Commands.Ribbon;
using Zaldaren.Resources;
using ElbeLia.AssetLibrary.Commands;
using ElbeLia.Commands.TabCommands;
using ElbeLia.Forms.FormView.QuestionControls;
using ElbeLia.Properties;
using ElbeLia.Shapes;
using Zaldaren.Timeline.Model;
using Zaldaren.Windows.Forms;

namespace ElbeLia.Commands.FormViewCommands
{
	internal sealed class FormViewAddVideoCommand : BaseCommand
	{
		public override string Text 
		{ 
			get { return Properties.Resources.VideoFromAndFileDotDotDot; } 
		}

		public override string ToolTipTitle 
		{ 
			get { return Properties.Resources.VideoFromFileToolTip; } 
		}

		public FormViewAddVideoCommand()
		{
			Image = StockResources.GetSharedImage(StockImages.CommandAddMovieFromFile);
		}

		/// <summary>
		/// The command is shown and enabled in every state; nothing here depends on the selection.
		/// </summary>
		protected override void OnUpdate()
		{
			Visible = true;
			Enabled = true;
		}

		protected override void OnExecute(params object[] values)
		{
			string[] fileNames = new string[] {};
			// When the dialog is cancelled the method returns before an undo group is opened, so
			// nothing is recorded.
			if (! RibbonMovieFromFileCommand.Browse(ref fileNames, false))
				return;

			using (CommandBase.UndoManager.BeginUndoGrouping(Properties.Resources.AddMovie))
			{
				// A root slide must exist before the interaction is looked up and the video is
				// added.
				QuestionControlBase.EnsureRootSlide();
				IInteractionBaseShape interaction = RibbonTabQuestionCommand.GetInteraction();
				// Nothing is inserted unless exactly one file was chosen and an interaction
				// exists; with zero or several files the undo group closes empty.
				if (fileNames.Length == 1 && interaction != null)
				{
					// The old media is captured before insertion so that it can be told apart from
					// the new shape afterwards.
					IShape oldMedia = interaction.MediaShape;

					string fileName = fileNames[ 0 ];

					// insert video here...
					var cmd = Command.GetCommand( "RibbonMovieFromFile" ) as RibbonMovieFromFileCommand;
                    var newMediaShape = cmd.AddVideo( null, fileName, null, null, default ) ;
					// The old media is removed only after a new shape was created, so a failed
					// insert keeps the previous media in place.
					if (newMediaShape != null)
					{
						// remove the old ones...
						if (oldMedia != null)
							FormViewAddPictureMenuItemCommand.RemoveMedia( interaction, oldMedia );
						newMediaShape.BringToFront();
						interaction.PositionMediaShape( newMediaShape );
						Forms.FormView.FormView.Instance.UpdateControls(false);

						// Only assets that are IMediaAsset are announced as captionable.
						if (newMediaShape.Asset is IMediaAsset video)
							Messages.Dispatch( new NewCaptionableAssetsImported([ video ]) );

						DispatchAiAltTextSuggestions(newMediaShape);
					}
				}
			}
		}

		/// <summary>
		/// Asks for alt-text suggestions for the inserted video's asset and does nothing when the
		/// shape has no asset.
		/// </summary>
		private static void DispatchAiAltTextSuggestions(Zaldaren.Design.Shapes.Controls.IVideoShape video)
		{
			var asset = video.Asset;
			if (asset == null)
				return;

			Messages.Dispatch(new AssetsRequiringAltTextAdded(new List<IAsset> { asset }, nameof(FormViewAddVideoCommand), true));
		}
	}
}
