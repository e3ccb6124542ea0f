/*
 * Picks the painter that draws a video shape's playback controls and builds a new one on each
 * call.
 */
namespace Zaldaren.Design.Shapes.Controls.VideoRendering
{
    using Zaldaren.Design.StockMedia;
    using Zaldaren.Design.Video.ControlStyling;
    using Zaldaren.Enums;
    using Zaldaren.Model;

    public sealed class RoutingVideoControlsPainterFactory : IVideoControlsPainterFactory
    {
        private readonly IVideoPlayerColorGenerator colorGenerator;
        private readonly ISvgRenderer svgRenderer;

        public RoutingVideoControlsPainterFactory(IVideoPlayerColorGenerator colorGenerator, ISvgRenderer svgRenderer)
        {
            this.colorGenerator = colorGenerator;
            this.svgRenderer = svgRenderer;
        }

        /// <summary>
        /// Hidden controls are checked first, so a video that shows no controls never gets a
        /// classic or modern painter.
        /// </summary>
        public IVideoControlsPainter GetPainter(IVideoShape video, IProject project)
        {
            if (!ShouldShowVideoControls(video))
            {
                return new HideControlsVideoControlsPainter();
            }

            if (ShouldUseClassicControls(video, project))
            {
                return new ClassicVideoControlsPainter(video, project);
            }

            return new ModernVideoControlsPainter(video, project, colorGenerator, svgRenderer);
        }

        /// <summary>
        /// Uses ordinal, case-sensitive equality, so a themed video with player type "Unified"
        /// still gets classic controls; only a theme plus "unified" reaches the modern painter.
        /// </summary>
        private bool ShouldUseClassicControls(IVideoShape video, IProject project)
        {
            var noThemeIsSelectedOnVideoShape = video.ControlTheme == null;
            var unifiedPlayerTypeIsBeingUsed = project.PlayerData.PlayerType == "unified";

            return noThemeIsSelectedOnVideoShape || unifiedPlayerTypeIsBeingUsed == false;
        }

        /// <summary>
        /// Any one failing condition hides the controls.
        /// </summary>
        private static bool ShouldShowVideoControls(IVideoShape video)
        {
            return video.ShowControls
                   && video.VideoDisplayMode == VideoDisplayMode.InSlide
                   && video.IsWebObject == false;
        }
    }
}
