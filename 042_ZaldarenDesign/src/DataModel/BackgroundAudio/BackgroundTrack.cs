/*
 * Links one playlist entry to an audio asset by its Guid and looks the asset up in the current
 * project on each access. The name and duration come from that asset, and renaming goes through
 * the asset's undo manager. The owning playlist is reported as the asset's consumer, so changing
 * the Guid sends ConsumerRemoved for the old asset and ConsumerAdded for the new one.
 */
using System;
using System.Security.Permissions;
using Zaldaren.DataModel.Collections;
using Zaldaren.DataModel.Design.BackgroundAudio;
using Zaldaren.DataModel.SimpleTypes;
using Zaldaren.Design.DataModel;
using Zaldaren.Model;
using Zaldaren.Undo;

namespace Zaldaren.Design.DataModel.BackgroundAudio
{
	public sealed class BackgroundTrack : CollectionItem<BackgroundTrackModel>
	{
		private readonly BackgroundPlaylist backgroundPlaylist;

		public string Name
		{
			// Null when no project is open or the Guid does not resolve to a mutable audio asset.
			get { return AudioAsset?.DisplayName; }
			set
			{
				var audioAsset = AudioAsset;
				if (audioAsset == null || audioAsset.DisplayName == value)
					return;
				IMutableAudioAsset mutableAudioAsset = audioAsset;
				// When there is no undo manager, the null-conditional calls skip grouping and the
				// name is still set.
				using (var group = mutableAudioAsset.UndoManager()?.BeginUndoGrouping(Properties.Resources.BackgroundAudioUndoName))
				{
					group?.Add(mutableAudioAsset);
					mutableAudioAsset.DisplayName = value;
				}
			}
		}

		public int DurationMs
		{
			get { return GetDurationInMs(AudioAsset); }
		}

		public Guid AssetGuid
		{
			get { return Model.AssetGuid; }
			private set
			{
				if (Model.AssetGuid == value)
					return;
				// Removal is announced while the old Guid is still in the model, and addition only
				// after the new Guid is stored.
				RemoveConsumer();
				Model.AssetGuid = value;
				AddConsumer();
			}
		}

		private IMutableAudioAsset AudioAsset
		{
			get { return ProjectProvider.Current?.Assets.FindAsset(AssetGuid) as IMutableAudioAsset; }
		}

		public BackgroundTrack(BackgroundPlaylist backgroundPlaylist, Guid assetGuid)
			: this(backgroundPlaylist, new BackgroundTrackModel { AssetGuid = assetGuid })
		{
			// Only this constructor announces the consumer; the model constructor, which
			// BackgroundTracks uses for existing models, does not.
			AddConsumer();
		}

		public BackgroundTrack(BackgroundPlaylist backgroundPlaylist, BackgroundTrackModel model) : base(model)
		{
			this.backgroundPlaylist = backgroundPlaylist;
		}

		internal void RemoveConsumer()
		{
			// Guid.Empty means no asset, so no message is sent.
			if (Model.AssetGuid!= Guid.Empty)
				ApplicationDispatcher.Messages.Dispatch(new AssetMessages.ConsumerRemoved(Model.AssetGuid, backgroundPlaylist));
		}

		internal void AddConsumer()
		{
			if (Model.AssetGuid != Guid.Empty)
				ApplicationDispatcher.Messages.Dispatch(new AssetMessages.ConsumerAdded(Model.AssetGuid, backgroundPlaylist));
		}

		internal void AddAssetReference(IAssetUsageCalculator calculator)
		{
			calculator.AddReference(backgroundPlaylist, AssetGuid);
		}

		internal void ReplaceAsset(IReplacementAssetInfo replacementAssetInfo)
		{
			// Only a track that matches the old asset is retargeted, and the private setter then
			// moves the consumer registration.
			if (AssetGuid == replacementAssetInfo.OldAsset.Guid)
				AssetGuid = replacementAssetInfo.NewAsset.Guid;
		}

		internal static int GetDurationInMs(IAudioAsset audioAsset)
		{
			if (audioAsset != null)
				return (int)(audioAsset.AudioProperties.DurationInSeconds*1000);
			return 0;
		}
	}
}
