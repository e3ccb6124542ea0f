/*
 * Describes a video control shape, stored as "video". It has child elements for movie properties,
 * a URL and embed code, plus attributes for playback, display, thumbnail and source settings and
 * the GUIDs of the assets it refers to. Two overrides extend base hooks, and each calls the base
 * first. AddMediaReferences adds the asset GUIDs to a caller-supplied set. AddManifestFeatureNames
 * adds a closed captions feature when a captions asset is set and a player control theme feature
 * when a theme value is present.
 */
using Zaldaren.DataModel.SchemaManagement;
#region

namespace Zaldaren.DataModel.Design.Shapes.Controls
{
    using System;
    using System.Collections.Generic;

    using Enums;
    using SimpleTypes;

    #endregion

    [ChildElementInfo(typeof (VideoMoviePropertiesModel))]
    [ChildElementInfo(typeof (VideoUrlModel))]
    [ChildElementInfo(typeof (VideoEmbedCodeModel))]
    [Schema("video")]
    public class VideoShapeModel : ControlShapeModel
    {
        #region getters and setters

        public VideoMoviePropertiesModel Movie
        {
            get { return GetElement<VideoMoviePropertiesModel>(); }
            set { SetElement(value); }
        }

        public VideoUrlModel Url
        {
            get { return GetElement<VideoUrlModel>(); }
            set { SetElement(value); }
        }

        public VideoEmbedCodeModel EmbedCode
        {
            get { return GetElement<VideoEmbedCodeModel>(); }
            set { SetElement(value); }
        }

        #endregion

        [Schema("codec")]
        public EnumValue<FlvCodec> Codec { get; set; } = FlvCodec.Unknown;

        [Schema("play")]
        public EnumValue<PlayMovie> Play { get; set; } = PlayMovie.Automatically;

        [Schema("vol")]
        public Int32Value Volume { get; set; } = 50;

        [Schema("mute")]
        public BooleanValue Mute { get; set; } = false;

        [Schema("showCtrls")]
        public BooleanValue ShowControls { get; set; } = false;

        /// <summary>
        /// Starts as a StringValue built from null. AddManifestFeatureNames reports the control
        /// theme feature only when this value reports HasValue.
        /// </summary>
        [Schema("controlTheme")]
        public StringValue ControlTheme { get; set; } = StringValue.FromString(null);

        [Schema("full")]
        public BooleanValue FullScreen { get; set; } = false;

        [Schema("loop")]
        public BooleanValue Loop { get; set; } = false;

        [Schema("rew")]
        public BooleanValue Rewind { get; set; } = false;

        [Schema("thumbType")]
        public EnumValue<ThumbnailType> ThumbnailType { get; set; } = Enums.ThumbnailType.Internal;

        [Schema("mode")]
        public EnumValue<VideoMode> VideoMode { get; set; } = Enums.VideoMode.Video;

        [Schema("compressOnPublish")]
        public BooleanValue CompressOnPublish { get; set; } = true;

        [Schema("vidDispMode")]
        public EnumValue<VideoDisplayMode> VideoDisplayMode { get; set; } = Enums.VideoDisplayMode.InSlide;

        [Schema("brwsrDispMode")]
        public EnumValue<BrowserControls> BrowserControls { get; set; } = Enums.BrowserControls.NoControls;

        [Schema("vidSrcType")]
        public EnumValue<VideoSourceType> VideoSourceType { get; set; } = Enums.VideoSourceType.Local;

        [Schema("vidG")]
        public GuidValue VideoAssetGuid { get; set; } = System.Guid.Empty;

        [Schema("origThumbG")]
        public GuidValue OriginalThumbnailAssetGuid { get; set; } = System.Guid.Empty;

        [Schema("thumbG")]
        public GuidValue ThumbnailAssetGuid { get; set; } = System.Guid.Empty;

        [Schema("flvG")]
        public GuidValue FlvAssetGuid { get; set; } = System.Guid.Empty;

        [Schema("srcG")]
        public GuidValue SourceAssetGuid { get; set; } = System.Guid.Empty;

        /// <summary>
        /// Marked NotRequired, unlike the other asset GUIDs. A non-empty value here turns on the
        /// closed captions feature.
        /// </summary>
        [Schema("ccG")]
        [NotRequired]
        public GuidValue ClosedCaptionsAssetGuid { get; set; } = System.Guid.Empty;

        /// <summary>
        /// Adds all six asset GUIDs after the base entries, whether or not each is set. Because the
        /// target is an ISet, unset fields that all hold Guid.Empty add it only once, and a GUID
        /// shared by two fields appears once.
        /// </summary>
        internal override void AddMediaReferences(ISet<Guid> mediaReferences)
        {
            base.AddMediaReferences(mediaReferences);
            mediaReferences.Add(ClosedCaptionsAssetGuid);
            mediaReferences.Add(VideoAssetGuid);
            mediaReferences.Add(OriginalThumbnailAssetGuid);
            mediaReferences.Add(ThumbnailAssetGuid);
            mediaReferences.Add(FlvAssetGuid);
            mediaReferences.Add(SourceAssetGuid);
        }

        internal override void AddManifestFeatureNames(IModelWriterParticipant modelWriterParticipant)
        {
            base.AddManifestFeatureNames(modelWriterParticipant);

            if (ClosedCaptionsAssetGuid != System.Guid.Empty)
            {
                modelWriterParticipant.AddManifestFeature("ClosedCaptions");
            }

            // The null-conditional with ?? false treats a null ControlTheme, which the public
            // setter allows, the same as a theme without a value.
            if (ControlTheme?.HasValue ?? false)
            {
                modelWriterParticipant.AddManifestFeature("VideoPlayerControlTheme");
            }
        }

        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<VideoShapeModel>(deep);
        }
    }
}
