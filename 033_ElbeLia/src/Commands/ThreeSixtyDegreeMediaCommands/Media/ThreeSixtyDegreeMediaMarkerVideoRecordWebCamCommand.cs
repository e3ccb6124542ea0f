/*
 * A 360-degree media editor command that records a webcam video and sets it as the marker panel
 * video. It borrows the recording step from RibbonMovieRecordCommand. It asks the user before
 * replacing an existing video, and its enabled state follows the shared marker-video ribbon flag.
 */
using System.Threading.Tasks;
using Zaldaren.Resources;
using Zaldaren.Design;
using Zaldaren.Design.Commands;
using Zaldaren.Design.Commands.Ribbon;
using Zaldaren.Design.ThreeSixtyDegreeMedia.Model;
using ElbeLia.Properties;
using ElbeLia.Commands.ThreeSixtyDegreeMediaCommands.Media;

namespace ElbeLia.Commands.ThreeSixtyDegreeMediaCommands.Media
{
	public sealed class ThreeSixtyDegreeMediaMarkerVideoRecordWebCamCommand : ThreeSixtyDegreeMediaEditorAsyncCommand
	{
		public override string Text
		{
			get { return Zaldaren.Design.Properties.Resources.AndRecordWebcamDotDotDot; }
		}

		public override string ToolTipTitle
		{
			get { return Zaldaren.Resources.Properties.Resources.RecordMovieToolTip; }
		}

		/// <summary>
		/// CTOR
		/// </summary>
		public ThreeSixtyDegreeMediaMarkerVideoRecordWebCamCommand() : base()
		{
			Image = StockResources.GetSharedImage(StockImages.Record);
			// Adding VariableReferenceChanged means variable-reference changes also trigger an
			// update.
			Events |= ProjectEvent.VariableReferenceChanged;
		}

		/// <summary>
		/// Auto-wrapped by async command.
		/// </summary>
		/// <param name="values"></param>
		protected override async Task OnExecuteAsync(params object[] values)
		{
			// A recording that yields nothing, or something that is not an IVideoAsset, ends the
			// command without changes.
			var result = GetCommand<RibbonMovieRecordCommand>().RecordWebCam() as IVideoAsset;
			if (result != null)
			{
				// Check for an existing video, if existing video confirm replace
				if (!RibbonThreeSixtyDegreeMediaMarkerVideoCommand.ConfirmReplace())
					return;

				// ConfigureAwait(true) resumes on the captured context, so any code after the
				// await stays on the calling thread.
				await Editor.SetMarkerPanelVideoAsync(result, MediaSelectionSource.WebCam).ConfigureAwait(true);
			}
		}

		protected override void OnUpdate()
		{
			base.OnUpdate();
			// The command is always visible; only its enabled state depends on the shared flag.
			Visible = true;
			Enabled = RibbonThreeSixtyDegreeMediaMarkerVideoCommand.AreRibbonCommandsEnabled;
		}
	}
}
