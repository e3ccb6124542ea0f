/*
 * Models one background playlist: a name, playback options (fade, loop, auto-play, volume percent,
 * dipping for slide audio, pausing for slide video) and a lazily created track list that points
 * back to this playlist. As an asset consumer it reports its tracks' asset GUIDs under its own
 * name, passes asset replacements down to each track, and navigates by running the create-playlist
 * ribbon command on itself. Renaming dispatches a Renamed message, and the two slide-interaction
 * flags trigger an issue report, each only when the value actually changes. State goes to XML as
 * attributes plus a tracks child, and to SerializationInfo for history snapshots, which hold the
 * settings but not the tracks.
 */
using System.Xml.Linq;
using Zaldaren.Design.Commands;
using Zaldaren.Design.Commands.Ribbon;
using Zaldaren.History;
using Zaldaren.Model;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Undo;
using Zaldaren.Windows.Forms;
using System.ComponentModel.Design.Serialization;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using static Zaldaren.Design.BackgroundAudio.BackgroundPlaylists.Messages;
using System;

namespace Zaldaren.Design.BackgroundAudio
{
    [Serializable]
    public sealed class BackgroundPlaylist : HistoryCollectionItem, IAssetUser, IAssetConsumer
    {
        internal const float BackgroundVolumeLevel = 0.5f;

        private string name;
        private bool fade;
        private bool loop;
        private bool autoPlay;
        private int volumePercent;
        private bool dipForSlideAudio;
        private bool pauseForSlideVideo;
        private BackgroundTracks tracks;

        public string Name
        {
            get => name;
            set
            {
                // The string comparison is ordinal and case-sensitive. "Music" to "music" counts
                // as a change and sends Renamed; assigning the same text sends nothing.
                if (name == value)
                    return;
                name = value;
                ApplicationDispatcher.Messages.Dispatch(new Renamed(this));
            }
        }
        /// <summary>
        /// Fade, Loop, AutoPlay and VolumePercent store the value without a change check and
        /// dispatch nothing.
        /// </summary>
        public bool Fade { get => fade; set => fade = value; }
        public bool Loop { get => loop; set => loop = value; }
        public bool AutoPlay { get => autoPlay; set => autoPlay = value; }
        /// <summary>
        /// No range is enforced here; any int, including negative values or values above 100, is
        /// stored and written as volPct.
        /// </summary>
        public int VolumePercent { get => volumePercent; set => volumePercent = value; }
        public bool DipForSlideAudio
        {
            get => dipForSlideAudio;
            set
            {
                if (dipForSlideAudio == value)
                    return;
                dipForSlideAudio = value;
                BackgroundAudio.NotifyAccessibilityIssueChange();
            }
        }
        public bool PauseForSlideVideo
        {
            get => pauseForSlideVideo;
            set
            {
                if (pauseForSlideVideo == value)
                    return;
                pauseForSlideVideo = value;
                BackgroundAudio.NotifyAccessibilityIssueChange();
            }
        }
        /// <summary>
        /// The collection receives this playlist so that tracks it builds from XML name this
        /// playlist as their asset consumer.
        /// </summary>
        public BackgroundTracks Tracks => tracks ??= new(this);

        string IAssetConsumer.ConsumerName => Properties.Resources.BackgroundAudioConsumerName;
        /// <summary>
        /// This is null unless the current project implements IAssetConsumerSlide.
        /// </summary>
        IAssetConsumerSlide IAssetConsumer.ConsumerSlide => ProjectProvider.Current as IAssetConsumerSlide;
        IndexPath IAssetConsumer.IndexPath => IndexPath.Empty;

        public BackgroundPlaylist() { }
        /// <summary>
        /// Assigns the seven settings straight to the fields, bypassing the setters, so copying
        /// dispatches no Renamed message and no issue report. The track list is not assigned here.
        /// </summary>
        public BackgroundPlaylist(BackgroundPlaylist other, CopyOptions copyOptions)
            : base(other, copyOptions)
        {
            name = other.Name;
            fade = other.Fade;
            loop = other.Loop;
            autoPlay = other.AutoPlay;
            volumePercent = other.VolumePercent;
            dipForSlideAudio = other.DipForSlideAudio;
            pauseForSlideVideo = other.PauseForSlideVideo;
        }
        public BackgroundPlaylist(XElement xelement, IXContext context)
            : base(xelement, context) { }

        public override IHistoryState Save()
        {
            // The snapshot is built from this object's ISerializable data, so it covers the fields
            // written by GetObjectData: the base data and the seven settings, not the tracks.
            return HistoryState.FromISerializable(this);
        }
        public override void Restore(IHistoryState state)
        {
            // SetObjectData assigns the fields directly, skipping the setters' own dispatches.
            // That is why the issue report is sent explicitly afterwards, since the restored
            // dip/pause flags may differ.
            SetObjectData(state.Info, new(StreamingContextStates.Other, state));
            BackgroundAudio.NotifyAccessibilityIssueChange();
        }

        public void AddAssetReference(IAssetUsageCalculator calculator)
        {
            // Each track adds a reference from this playlist to its asset GUID, so usage is
            // attributed to the playlist, not to the individual track.
            foreach (var track in Tracks)
                track.AddAssetReference(calculator, this);
        }
        public void ReplaceAsset(IReplacementAssetInfo replacementAssetInfo)
        {
            foreach (var track in Tracks)
                track.ReplaceAsset(replacementAssetInfo);
        }
        internal void ClearTracks()
        {
            // Each track first dispatches ConsumerRemoved for its asset (skipped for an empty
            // GUID). Only then is the collection emptied, because clearing first would leave no
            // tracks to notify.
            foreach (var track in Tracks)
                track.RemoveConsumer();
            Tracks.Clear();
        }

        /// <summary>
        /// The playlist is project-wide, so it reports itself as contained in no scene and, below,
        /// in no slide.
        /// </summary>
        bool IAssetConsumer.IsContainedWithinScene(object scene)
        {
            return false;
        }
        bool IAssetConsumer.IsContainedWithinSlide(object slide)
        {
            return false;
        }
        void IAssetConsumer.Navigate()
        {
            // Navigation opens the playlist by running the create-playlist ribbon command with
            // this playlist as its parameter.
            Command.GetCommand<RibbonCreateBackgroundAudioPlaylistCommand>().Execute(this);
        }

        protected override XName XName => "bgPlaylist";
        public override XElement CreateXElement(IXWriter writer)
        {
            var xelement = base.CreateXElement(writer);
            // The tracks child is always written, even when it is empty, because reading Tracks
            // creates the collection.
            xelement.Add(
                Tracks.CreateXElement(writer, "tracks"),
                new XAttribute("name", Name),
                new XAttribute("fade", Fade),
                new XAttribute("loop", Loop),
                new XAttribute("autoPlay", AutoPlay),
                new XAttribute("volPct", VolumePercent),
                new XAttribute("dipVol", DipForSlideAudio),
                new XAttribute("pauseForVid", PauseForSlideVideo));
            return xelement;
        }
        public override void ReadXElement(XElement xelement, IXContext context)
        {
            base.ReadXElement(xelement, context);
            // The new track collection is given this playlist as its owner. Without a tracks
            // child, the field keeps its previous value.
            if (xelement.HasElement("tracks"))
                tracks = new(xelement.Element("tracks"), context, this);
            // A missing name attribute yields null. The bool and int conversions below throw
            // ArgumentNullException when their attribute is missing, so those six attributes are
            // required.
            name = (string)xelement.Attribute("name");
            fade = (bool)xelement.Attribute("fade");
            loop = (bool)xelement.Attribute("loop");
            autoPlay = (bool)xelement.Attribute("autoPlay");
            volumePercent = (int)xelement.Attribute("volPct");
            dipForSlideAudio = (bool)xelement.Attribute("dipVol");
            pauseForSlideVideo = (bool)xelement.Attribute("pauseForVid");
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("name", Name);
            info.AddValue("fade", Fade);
            info.AddValue("loop", Loop);
            info.AddValue("autoPlay", AutoPlay);
            info.AddValue("volPct", VolumePercent);
            info.AddValue("dipVol", DipForSlideAudio);
            info.AddValue("pauseForVid", PauseForSlideVideo);
        }
        public override void SetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.SetObjectData(info, context);
            // Each getter throws SerializationException if its key is missing, so snapshots must
            // come from GetObjectData above.
            name = info.GetString("name");
            fade = info.GetBoolean("fade");
            loop = info.GetBoolean("loop");
            autoPlay = info.GetBoolean("autoPlay");
            volumePercent = info.GetInt32("volPct");
            dipForSlideAudio = info.GetBoolean("dipVol");
            pauseForSlideVideo = info.GetBoolean("pauseForVid");
        }
    }
}
