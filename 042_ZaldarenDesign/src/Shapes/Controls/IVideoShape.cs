/*
 * Contract for a shape that shows a video. The video comes from a local asset or an online source
 * given by URL or embed code, with playback options, thumbnail handling and publish support. Six
 * Initialize overloads set the shape up from a slide and asset, a slide with an online video and
 * embed code, initialization info, a file path, an online video, or a placeholder and asset. The
 * info, file path and online video overloads also take a display mode and a centering flag.
 */
using System.Collections.Generic;
using System;
using System.Drawing;
using Zaldaren.Bridgewater.Player.Objects.Data;
using Zaldaren.Design.Ai;
using Zaldaren.Design.Video;
using Zaldaren.Design.Video.Publish;
using Zaldaren.Design.Video.VideoInitializationInfo;
using Zaldaren.Model;
using Zaldaren.Player;
using Zaldaren.Translation;
using Zaldaren.Enums;

namespace Zaldaren.Design.Shapes.Controls
{
    public interface IVideoShape : IShape, IWebObjectPreview
    {
        bool ShowControls { get; set; }
        string ControlTheme { get; set; }
        bool Mute { get; set; }

        BrowserControls BrowserControls { get; set; }
        VideoDisplayMode VideoDisplayMode { get; set; }
        IVideoAsset VideoAsset { get; set; }

        bool IsWebObject { get; }

        bool IsOnline { get; }

        bool IsImported { get; }

        bool IsVideo { get; }

        IAsset SourceAsset { get; set; }

        VideoSourceType VideoSourceType { get; set; }
        VideoMode Mode { get; set; }


        string EmbedCode { get; set; }

        string Url { get; set; }


        System.Drawing.Size MovieSize { get; set; }


        int MovieDuration { get; set; }


        int FramesPerSecond { get; set; }


        /// <summary>
        /// A read-only level, kept apart from the settable Volume below.
        /// </summary>
        int VolumeLevel { get; }

        PlayMovie Play { get; set; }

        bool SupportsPauseOnClickChoice { get; }

        bool PauseOnClickSetting { get; set; }


        ThumbnailType ThumbnailType { get; set; }
        IAsset ThumbnailAsset { get; }

        Guid ThumbnailAssetGuid { get; }
        IImageContainer GetThumbnail();
        void SetThumbnail(Image value);
        IImageContainer GetOriginalThumbnail();
        IAsset FlvAsset { get; set; }


        bool Rewind { get; set; }


        bool FullScreen { get; set; }


        bool Previewing { get; set; }


        bool Loop { get; set; }


        System.Drawing.Size MaskSize { get; set; }

        bool CompressedOnInsert { get; }

        bool CompressOnPublish { get; set; }

        event EventHandler CompressOnPublishChanged;
        int Volume { get; set; }
        object ThumbnailLocker { get; }

        void Initialize(ISlideBase slide, IVideoAsset asset);

        void Initialize(ISlideBase slide, IOnlineVideo onlineVideo, string embedCode);

        void Initialize(IVideoInitializationInfo info, VideoDisplayMode videoDisplayMode, bool centerOnStage);

        void Initialize(string filePath, VideoDisplayMode videoDisplayMode, bool centerOnStage);

        /// <summary>
        /// Only this overload gives centerOnStage a default, true.
        /// </summary>
        void Initialize(IOnlineVideo onlineVideo, VideoDisplayMode videoDisplayMode, bool centerOnStage = true);

        void Initialize(IPlaceholder placeHolder, IVideoAsset asset);

        void UpdateTimingAndLocationForNewAssetWithFileName(string fileName);

        /// <summary>
        /// Builds the player object data for this video from the publish event arguments.
        /// </summary>
        Zaldaren.Bridgewater.Player.Objects.Data.bwObjectData CreateObjectDataInstanceCore(Design.Publish.Player.ObjectDataEventArgs2 e);
        IReadOnlyList<ILanguage> PrecachePublishLanguages();
        /// <summary>
        /// Publish arguments are built for one language at a time, using the player service.
        /// </summary>
        VideoPublishArgs CreatePrecachePublishArgs(IPlayerService playerService, ILanguage language);
    }
}
