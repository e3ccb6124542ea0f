/*
 * Models background audio for a design: a flag for having no background audio and a list of
 * playlists, each with playback settings and its own list of tracks. A track points at a media
 * asset by GUID and reports that GUID when media references are gathered. The root model adds a
 * BackgroundAudio manifest feature when writers collect feature names. Each sealed class overrides
 * CloneModel by passing its own type to the generic helper, so a clone keeps the concrete type.
 */
using System;
using System.Collections.Generic;
using Zaldaren.DataModel.SimpleTypes;

using Zaldaren.DataModel.SchemaManagement;

namespace Zaldaren.DataModel.Design.BackgroundAudio
{
    [ChildElementInfo(typeof(BackgroundPlaylistsModel))]
    [Schema("bgAudio")]
    public sealed class BackgroundAudioModel : ModelCompositeElement
    {
        [Schema("noBgAudio")]
        public BooleanValue NoBackgroundAudio { get; set; }


        public BackgroundPlaylistsModel Playlists
        {
            get { return GetElement<BackgroundPlaylistsModel>(); }
            set { SetElement(value); }
        }
        /// <summary>
        /// Keeps whatever feature names the base class contributes and adds BackgroundAudio after
        /// them.
        /// </summary>
        internal override void AddManifestFeatureNames(IModelWriterParticipant modelWriterParticipant)
        {
            base.AddManifestFeatureNames(modelWriterParticipant);
            modelWriterParticipant.AddManifestFeature(new[] { "BackgroundAudio" });
        }


        /// <inheritdoc />
        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<BackgroundAudioModel>(deep);
        }
    }

    [ChildElementInfo(typeof(BackgroundTracksModel))]
    [Schema("bgPlaylist")]
    public sealed class BackgroundPlaylistModel : CollectionItemModel
    {
        [Schema("name")]
        public StringValue Name { get; set; } = string.Empty;

        /// <summary>
        /// A new playlist starts with fade, loop, autoplay, dipping for slide audio and pausing for
        /// slide video all on, and with volume at 50.
        /// </summary>
        [Schema("fade")]
        public BooleanValue Fade { get; set; } = true;

        [Schema("loop")]
        public BooleanValue Loop { get; set; } = true;


        [Schema("autoPlay")]
        public BooleanValue AutoPlay { get; set; } = true;

        [Schema("volPct")]
        public Int32Value VolumePercent { get; set; } = 50;

        [Schema("dipVol")]
        public BooleanValue DipForSlideAudio { get; set; } = true;

        [Schema("pauseForVid")]
        public BooleanValue PauseForSlideVideo { get; set; } = true;

        public BackgroundTracksModel Tracks
        {
            get { return GetElement<BackgroundTracksModel>(); }
            set { SetElement(value); }
        }


        /// <inheritdoc />
        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<BackgroundPlaylistModel>(deep);
        }
    }

    [ChildElementInfo(typeof(BackgroundPlaylistModel))]
    [Schema("playlists")]
    public sealed class BackgroundPlaylistsModel : ModelListElement
    {
        /// <inheritdoc />
        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<BackgroundPlaylistsModel>(deep);
        }
    }

    [Schema("bgTrack")]
    public sealed class BackgroundTrackModel : CollectionItemModel
    {
        [Schema("assetG"), NotRequired]
        public GuidValue AssetGuid { get; set; } = System.Guid.Empty;

        /// <inheritdoc />
        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<BackgroundTrackModel>(deep);
        }

        /// <summary>
        /// Adds the asset GUID even when it is still the default; because the target is a set, a
        /// GUID shared by several tracks is kept once.
        /// </summary>
        internal override void AddMediaReferences(ISet<Guid> mediaReferences)
        {
            base.AddMediaReferences(mediaReferences);
            mediaReferences.Add(AssetGuid);
        }
    }
    [ChildElementInfo(typeof(BackgroundTrackModel))]
    [Schema("tracks")]
    public sealed class BackgroundTracksModel : ModelListElement
    {
        /// <inheritdoc />
        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<BackgroundTracksModel>(deep);
        }
    }

}
