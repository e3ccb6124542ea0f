/*
 * Marker variant of the movie-from-file command. Rather than inserting a new video shape, it
 * stores the chosen asset in exFormatterContext.MarkerMediaAsset. It then copies the playback
 * options onto the video of each marker shape in FormatterContext.Shapes. AddVideo drops the
 * slide, file name and placeholder it receives and forwards the rest to the public static
 * AddMarkerVideo. Multiple selection is disallowed, and the command is always enabled and visible.
 */
using Zaldaren.Design;
using Zaldaren.Design.Commands;
using Zaldaren.Design.Commands.Ribbon;
using Zaldaren.Design.Shapes.Controls;
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Enums;
using Zaldaren.Resources;
using ElbeLia.Design.UI.Ribbon;
using Zaldaren.Design.Shapes;

namespace ElbeLia.Commands
{
    public sealed class RibbonMarkerMovieFromFileCommand : RibbonMovieFromFileCommand
    {
        private RibbonMarkerMovieFromFileCommand()
        {
            Image = StockResources.GetSharedImage(StockImages.PictureMovie);
            Events = ProjectEvent.None;
        }

        public override string Text
        {
            get { return Properties.Resources.AndVideoFromFileDotDotDot; }
        }

        public override string ToolTipTitle
        {
            get { return Properties.Resources.InsertMarkerVideoToolTip; }
        }

        protected override bool AllowMultiSelect
        {
            get { return false; }
        }

        protected override IVideoShape AddVideo(IVideoAsset asset, ISlideBase slide, string fileName, bool showControls, bool mute, int volume, BrowserControls browserControls, PlayMovie playMovie, VideoDisplayMode videoDisplayMode, IPlaceholder placeHolder = null, IAsset closedCaptionsAsset = null)
        {
            return AddMarkerVideo(asset, showControls, mute, volume, browserControls, playMovie, videoDisplayMode, closedCaptionsAsset);
        }

        public static IVideoShape AddMarkerVideo(IVideoAsset asset, bool showControls, bool mute, int volume, BrowserControls browserControls, PlayMovie playMovie, VideoDisplayMode videoDisplayMode, IAsset closedCaptionsAsset)
        {
            // Stored before the loop, and kept even when no marker with a video is found; in that
            // case the method returns null.
            exFormatterContext.MarkerMediaAsset = asset;

            var shapes = FormatterContext.Shapes;

            IVideoShape result = null;

            if (shapes.Count > 0)
            {
                foreach (var shape in shapes)
                {
                    // Shapes that are not markers, and markers whose Video is null, are skipped.
                    if (shape is IMarkerShape mShape)
                    {
                        var video = mShape.Video;
                        if (video != null)
                        {
                            video.ShowControls = showControls;
                            video.Mute = mute;
                            video.Volume = volume;
                            video.BrowserControls = browserControls;
                            video.VideoDisplayMode = videoDisplayMode;
                            video.Play = playMovie;
                            // Captions are replaced only when an asset is given, so passing null
                            // keeps any existing captions.
                            if (closedCaptionsAsset != null)
                            {
                                ((IClosedCaptionedMedia<IClosedCaptionedVideo>)mShape).ClosedCaptionsAsset = closedCaptionsAsset;
                            }
                            // When several markers qualify, the last one's video wins. For
                            // example, two markers with videos return the second marker's video.
                            result = video;
                        }
                    }
                }
            }

            return result;
        }

        protected override void OnUpdate()
        {
            Enabled = true;
            Visible = true;
        }
    }
}
