/*
 * Holds a playlist's tracks over BackgroundTracksModel and keeps the owning playlist so every
 * track it creates can name that playlist as its consumer.
 */
using System;
using System.Security.Permissions;
using Zaldaren.DataModel.Collections;
using Zaldaren.DataModel.Design.BackgroundAudio;

namespace Zaldaren.Design.DataModel.BackgroundAudio
{
	[Serializable]
	public sealed class BackgroundTracks : ModelCollectionBase<BackgroundTracksModel, BackgroundTrackModel, BackgroundTrack>
	{
		private readonly BackgroundPlaylist backgroundPlaylist;

		public BackgroundTracks(BackgroundPlaylist backgroundPlaylist, BackgroundTracksModel model) : base(model)
		{
			this.backgroundPlaylist = backgroundPlaylist;
		}

		protected override BackgroundTrack CreateChildItem(BackgroundTrackModel childModel)
		{
			// Uses the model constructor, so wrapping existing models sends no ConsumerAdded
			// message.
			return new BackgroundTrack(backgroundPlaylist, childModel);
		}
	}
}
