/*
 * Records a webcam clip and inserts it as a marker video, reusing the movie-from-file command's
 * insertion flow. The parameterless AddVideo override builds a new capture path, runs the webcam
 * recorder, and passes the single resulting file to AddMovieClips tagged as a camera import. That
 * flow then calls back into the per-asset AddVideo override, which builds a marker video instead
 * of a slide video shape.
 */
using System.Collections.Generic;
using Autofac;
using Zaldaren.Enums;
using Zaldaren.Resources;
using Zaldaren.Model;
using Zaldaren.Design;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Shapes.Controls;
using Zaldaren.Design.Commands.Ribbon;
using Zaldaren.Video.Design;
using ElbeLia.Properties;
using VideoImportSource = Zaldaren.Design.Video.VideoImportSource;

namespace ElbeLia.Commands
{
	public sealed class RibbonMarkerMovieRecordCommand : RibbonMovieFromFileCommand
	{
		private RibbonMarkerMovieRecordCommand() : base() { Image = StockResources.GetSharedImage(StockImages.Record);  }

		public override string Text
		{
			get { return ElbeLia.Properties.Resources.RecordAndWebcamDotDotDot;}
		}

		public override string ToolTipTitle
		{
			get { return Zaldaren.Resources.Properties.Resources.RecordMovieToolTip; }
		}

		/// <summary>
		/// Only one clip is produced per recording, so multi-selection is turned off.
		/// </summary>
		protected override bool AllowMultiSelect { get { return false; } }

		/// <summary>
		/// The slide, file name and placeholder arguments are not used here; shape creation goes to
		/// the marker-video helper with only the playback settings and captions.
		/// </summary>
		protected override IVideoShape AddVideo(IVideoAsset asset, ISlideBase slide, string fileName, bool showControls, bool mute, int volume, BrowserControls browserControls, PlayMovie playMovie, VideoDisplayMode videoDisplayMode, IPlaceholder placeHolder = null, IAsset closedCaptionsAsset = null)
		{
			return RibbonMarkerMovieFromFileCommand.AddMarkerVideo(asset, showControls, mute, volume, browserControls, playMovie, videoDisplayMode, closedCaptionsAsset);
		}

		protected override IList<IVideoShape> AddVideo(IPlaceholder placeHolder = null, VideoImportSource importSource = VideoImportSource.Unknown)
		{
			var fileName = RibbonMovieRecordCommand.GetNewWebCamCaptureFilePath();

			// This will record a created from WebCam
			IEncodingPackage enc;
			// The path is passed by ref, so the recorder may replace it. A declined or failed
			// recording returns null rather than an empty list.
			if (!Zaldaren.Video.Design.Wrapper.RecordWebcam(ref fileName, out enc))
				return null;

			return AddMovieClips(new[] { fileName }, VideoImportSource.Camera);
		}
	}
}
