/*
 * One entry in a playlist. It stores only an audio asset GUID and looks that asset up in the
 * current project each time its name or duration is read. Changing the GUID dispatches
 * ConsumerRemoved for the old asset, then ConsumerAdded for the new one, with the owning playlist
 * as the consumer; an empty GUID dispatches nothing. Renaming the track renames the shared asset
 * itself inside an undo group. The GUID is written to XML along with a media reference, and the
 * history snapshot also carries the playlist back-reference.
 */
using System.Xml.Linq;
using Zaldaren.Design.Commands;
using Zaldaren.Design.Commands.Ribbon;
using Zaldaren.History;
using Zaldaren.Model;
using Zaldaren.Package;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Undo;
using System.Runtime.Serialization;
using Zaldaren.Windows.Forms;
using Zaldaren.Video;
using System;

namespace Zaldaren.Design.BackgroundAudio
{
    public sealed class BackgroundTrack : HistoryCollectionItem
    {
        private Guid assetGuid;
        private BackgroundPlaylist backgroundPlaylist;

        public string Name
        {
            // This is null when there is no current project, when no asset has this GUID, or when
            // the asset is not an IMutableAudioAsset.
            get => AudioAsset?.DisplayName;
            set 
            {
                var audioAsset = AudioAsset;
                // A missing asset makes renaming a silent no-op. Because the name lives on the
                // asset, renaming here renames it for every other user of that asset.
                if (audioAsset == null || audioAsset.DisplayName == value)
                    return;
                using (var undoGroup = UndoManager.BeginUndoGrouping(Properties.Resources.BackgroundAudioUndoName))
                {
                    // The asset joins the undo group before its DisplayName changes. If
                    // BeginUndoGrouping returns null, the rename still happens but nothing is
                    // recorded.
                    undoGroup?.Add(audioAsset);
                    audioAsset.DisplayName = value;
                }
            }
        }

        /// <summary>
        /// When the asset cannot be found, GetDurationInMs receives null and the duration is 0.
        /// </summary>
        public int DurationMs => GetDurationInMs((IAudioAsset)AudioAsset);

        public Guid AssetGuid
        {
            get => assetGuid;
            private set
            {
                if (assetGuid == value)
                    return;
                // The old asset is released before the field changes and the new one claimed
                // after, so each message carries the matching GUID.
                RemoveConsumer();
                assetGuid = value;
                AddConsumer();
            }
        }

        IMutableAudioAsset AudioAsset => ProjectProvider.Current?.Assets.FindAsset(AssetGuid) as IMutableAudioAsset;

        public BackgroundTrack(BackgroundPlaylist backgroundPlaylist, Guid assetGuid)
            : this(backgroundPlaylist)
        {
            this.assetGuid = assetGuid;
            // The private setter is bypassed, so only ConsumerAdded is needed here: nothing was
            // registered under an earlier GUID.
            AddConsumer();
        }
        public BackgroundTrack(BackgroundPlaylist backgroundPlaylist)
        {
            this.backgroundPlaylist = backgroundPlaylist;
        }
        /// <summary>
        /// Loading from XML sets assetGuid directly in ReadXElement and dispatches no
        /// ConsumerAdded.
        /// </summary>
        public BackgroundTrack(XElement xelement, IXContext context, BackgroundPlaylist backgroundPlaylist)
            : base(xelement, context)
        {
            this.backgroundPlaylist = backgroundPlaylist;
        }

        internal void RemoveConsumer()
        {
            if (assetGuid == Guid.Empty)
                return;
            ApplicationDispatcher.Messages.Dispatch(new AssetMessages.ConsumerRemoved(assetGuid, backgroundPlaylist));
        }
        internal void AddConsumer()
        {
            if (assetGuid == Guid.Empty)
                return;
            ApplicationDispatcher.Messages.Dispatch(new AssetMessages.ConsumerAdded(assetGuid, backgroundPlaylist));
        }
        internal void AddAssetReference(IAssetUsageCalculator calculator, BackgroundPlaylist playlist)
        {
            // The reference is added even when AssetGuid is Guid.Empty.
            calculator.AddReference(playlist, AssetGuid);
        }
        internal void ReplaceAsset(IReplacementAssetInfo replacementAssetInfo)
        {
            // Only tracks that use the replaced asset switch. Going through the AssetGuid setter
            // moves the consumer registration to the new asset.
            if (AssetGuid != replacementAssetInfo.OldAsset.Guid)
                return;
            AssetGuid = replacementAssetInfo.NewAsset.Guid;
        }

        internal static int GetDurationInMs(IAudioAsset audioAsset)
        {
            if (audioAsset != null)
                return (int)(audioAsset.AudioProperties.DurationInSeconds * 1000);// seconds to ms
            return 0;
        }

        protected override XName XName => "bgTrack";
        public override XElement CreateXElement(IXWriter writer)
        {
            var xelement = base.CreateXElement(writer);
            xelement.Add(new XAttribute("assetG", AssetGuid));
            // The asset is also registered with the writer as a media reference, alongside the
            // assetG attribute.
            writer.AddMediaReference(AssetGuid);
            return xelement;
        }
        public override void ReadXElement(XElement xelement, IXContext context)
        {
            base.ReadXElement(xelement, context);
            // The Guid conversion throws ArgumentNullException when assetG is missing.
            assetGuid = (Guid)xelement.Attribute("assetG");
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("assetG", AssetGuid);
            info.AddValue("backgroundPlaylist", backgroundPlaylist);
        }
        public override void SetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.SetObjectData(info, context);
            // A snapshot without assetG restores to Guid.Empty, for which AddConsumer and
            // RemoveConsumer dispatch nothing.
            assetGuid = info.TryGetValue("assetG", Guid.Empty);
            backgroundPlaylist = info.TryGetValue<BackgroundPlaylist>("backgroundPlaylist", null);
        }
    }
}
