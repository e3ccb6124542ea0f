/*
 * Represents one background audio playlist over a BackgroundPlaylistModel and passes most settings
 * straight through to the model. Renaming dispatches a Renamed message, and changing the dip or
 * pause options sends an accessibility notification, but only when the value actually changes. The
 * playlist is the asset consumer for all of its tracks: usage counting and asset replacement go to
 * each track, and navigating to the consumer runs the create-playlist ribbon command with this
 * playlist. History save and restore use the serialized object data.
 */
using System;
using System.Runtime.Serialization;
using System.Security.Permissions;
using Zaldaren.DataModel.Collections;
using Zaldaren.DataModel.Design.BackgroundAudio;
using Zaldaren.DataModel.SimpleTypes;
using Zaldaren.Design.Commands;
using Zaldaren.Design.Commands.Ribbon;
using Zaldaren.Design.DataModel;
using Zaldaren.History;
using Zaldaren.Model;
using Zaldaren.Windows.Forms;

namespace Zaldaren.Design.DataModel.BackgroundAudio
{
	[Serializable]
	public sealed class BackgroundPlaylist : CollectionItem<BackgroundPlaylistModel>, IHistoryData, IAssetUser
	{
		internal const float BackgroundVolumeLevel = 0.5f;
		private BackgroundTracks tracks;

		public string Name
		{
			get { return Model.Name; }
			set
			{
				// An equal name returns early, so assigning the same value sends no Renamed
				// message.
				if (Model.Name == value)
					return;
				Model.Name = value;
				ApplicationDispatcher.Messages.Dispatch(new BackgroundPlaylists.Messages.Renamed(this));
			}
		}

		public bool Fade
		{
			get { return Model.Fade; }
			set { Model.Fade = value; }
		}

		public bool Loop
		{
			get { return Model.Loop; }
			set { Model.Loop = value; }
		}

		public bool AutoPlay
		{
			get { return Model.AutoPlay; }
			set { Model.AutoPlay = value; }
		}

		public int VolumePercent
		{
			get { return Model.VolumePercent; }
			set { Model.VolumePercent = value; }
		}

		public bool DipForSlideAudio
		{
			get { return Model.DipForSlideAudio; }
			set
			{
				// The same early return applies here and in PauseForSlideVideo, so unchanged
				// values trigger no notification.
				if (Model.DipForSlideAudio == value)
					return;
				Model.DipForSlideAudio = value;
				BackgroundAudio.NotifyAccessibilityIssueChange();
			}
		}

		public bool PauseForSlideVideo
		{
			get { return Model.PauseForSlideVideo; }
			set
			{
				if (Model.PauseForSlideVideo == value)
					return;
				Model.PauseForSlideVideo = value;
				BackgroundAudio.NotifyAccessibilityIssueChange();
			}
		}

		public BackgroundTracks Tracks
		{
			// Created on first access, and each track receives this playlist so it can report the
			// playlist as its asset consumer.
			get { return tracks ?? (tracks = new BackgroundTracks(this, Model.Tracks)); }
		}

		string IAssetConsumer.ConsumerName
		{
			get { return Properties.Resources.BackgroundAudioConsumerName; }
		}

		IAssetConsumerSlide IAssetConsumer.ConsumerSlide
		{
			// Yields null when the current project does not implement IAssetConsumerSlide.
			get { return ProjectProvider.Current as IAssetConsumerSlide; }
		}

		IndexPath IAssetConsumer.IndexPath
		{
			// The playlist has no position inside a slide, so it reports an empty index path.
			get { return IndexPath.Empty; }
		}

		public BackgroundPlaylist() : this(new BackgroundPlaylistModel())
		{
		}

		public BackgroundPlaylist(BackgroundPlaylistModel model) : base(model)
		{
		}

		#region IHistoryData

		public IHistoryState Save()
		{
			return HistoryState.FromISerializable(this, true, false);
		}

		public void Restore(IHistoryState state)
		{
			SetObjectData(state.Info, new StreamingContext(StreamingContextStates.Other, state));
			// The notification is sent after every restore, whether or not any value changed.
			BackgroundAudio.NotifyAccessibilityIssueChange();
		}
		#endregion


		public void AddAssetReference(IAssetUsageCalculator calculator)
		{
			Tracks.ForEach(track => track.AddAssetReference(calculator));
		}

		public void ReplaceAsset(IReplacementAssetInfo replacementAssetInfo)
		{
			Tracks.ForEach(track => track.ReplaceAsset(replacementAssetInfo));
		}

		/// <summary>
		/// Each track first dispatches ConsumerRemoved for its asset, and only then is the
		/// collection emptied; clearing first would leave no tracks to notify.
		/// </summary>
		internal void ClearTracks()
		{
			foreach (var track in Tracks)
				track.RemoveConsumer();
			Tracks.Clear();
		}

		#region IAssetConsumer

		bool IAssetConsumer.IsContainedWithinScene(object scene)
		{
			// Background audio belongs to no scene or slide, so both containment checks answer
			// false.
			return false;
		}

		bool IAssetConsumer.IsContainedWithinSlide(object slide)
		{
			return false;
		}

		void IAssetConsumer.Navigate()
		{
			// The command receives this playlist as its argument.
			Commands.Command.GetCommand<RibbonCreateBackgroundAudioPlaylistCommand>().Execute(this);
		}
		#endregion
	}
}
