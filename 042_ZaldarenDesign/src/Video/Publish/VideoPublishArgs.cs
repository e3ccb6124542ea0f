using System;
using System.Drawing;
using Zaldaren.Bridgewater.Player.Objects;
using Zaldaren.Bridgewater.Player.Objects.Data;
using Zaldaren.Bridgewater.Player.Objects.StageObjects;
using Zaldaren.Design.Video.Publish.Hls;
using Zaldaren.Enums;
using Zaldaren.Model;
using Zaldaren.Translation;

namespace Zaldaren.Design.Video.Publish
{
    /// <summary>
    /// The settings one video shape is published with: the save settings, the shape's playback and
    /// display settings, its place on the slide and the player objects it is published into. A shape
    /// derives its own args that build its default object data.
    /// </summary>
    public class VideoPublishArgs : VideoSaveArgs
    {
        public VideoPublishArgs()
        {
        }

        public VideoPublishArgs(IVideoAsset videoAsset)
        {
            VideoAsset = videoAsset;
            if (videoAsset != null && !videoAsset.IsMissing)
                InitializeFromAsset(videoAsset);
        }

        /// <summary>The video asset published; null where the shape has none.</summary>
        public IVideoAsset VideoAsset { get; }

        public string UniqueKey { get; set; }
        public Rectangle Bounds { get; set; }
        public string AltText { get; set; }
        public TimeSpan Duration { get; set; }
        public TimeSpan SlideDuration { get; set; }
        public PlayMovie PlayMovie { get; set; }
        public bool PauseOnClickSetting { get; set; }
        public VideoMode VideoMode { get; set; }
        public VideoDisplayMode VideoDisplayMode { get; set; }
        public VideoSourceType VideoSourceType { get; set; }
        public bool ShowControls { get; set; }
        public string ControlTheme { get; set; }
        public BrowserControls BrowserControls { get; set; }
        public bool Loop { get; set; }
        public bool AutoRewind { get; set; }
        public bool ToggleOnKeyPress { get; set; }
        public int JpegQuality { get; set; }
        public int FramesPerSecond { get; set; }
        public int Volume { get; set; }
        public string Url { get; set; }
        public ThumbnailType PosterType { get; set; }
        public Image PosterFrame { get; set; }
        public HlsVideoPublishArgs HlsVideoPublishArgs { get; set; }
        public IAsset ClosedCaptionsAsset { get; set; }

        /// <summary>The name of the language whose asset is published.</summary>
        public string ContentLanguage { get; set; }

        /// <summary>True for the args of one language in combined localized output.</summary>
        public bool IsPerLanguageArg { get; set; }
        public ILanguage CombinedLocalizedPublishLanguage { get; set; }
        public string PosterLanguageSuffix { get; set; }

        public bwStageObject StageObject { get; set; }
        public bwStageObject Events { get; set; }
        public IPlayerTimeline Timeline { get; set; }

        /// <summary>The object data the video is published with when nothing else is given; null for none.</summary>
        public virtual bwObjectData GetDefaultObjectData()
        {
            return null;
        }

        public bool RequiresDefaultObjectData()
        {
            return GetDefaultObjectData() != null;
        }
    }
}
