/*
 * Holds the project's background playlists as a collection over BackgroundPlaylistsModel and
 * creates a BackgroundPlaylist for each child model. After the base class completes an insert or a
 * removal, an Added or Removed message carrying the playlist is dispatched. Renamed is sent by the
 * playlist itself.
 */
using System;
using System.Security.Permissions;
using Zaldaren.DataModel.Collections;
using Zaldaren.DataModel.Design.BackgroundAudio;

namespace Zaldaren.Design.DataModel.BackgroundAudio
{
	[Serializable]
	public sealed class BackgroundPlaylists : ModelCollectionBase<BackgroundPlaylistsModel, BackgroundPlaylistModel, BackgroundPlaylist>
	{
		public BackgroundPlaylists(BackgroundPlaylistsModel model) : base(model)
		{
		}

		protected override BackgroundPlaylist CreateChildItem(BackgroundPlaylistModel childModel)
		{
			return new BackgroundPlaylist(childModel);
		}

		protected override void OnInsertComplete(int index, BackgroundPlaylist value)
		{
			base.OnInsertComplete(index, value);
			// Dispatched only after the base completion handler has run.
			ApplicationDispatcher.Messages.Dispatch(new Messages.Added(value));
		}

		protected override void OnRemoveComplete(int index, BackgroundPlaylist value)
		{
			base.OnRemoveComplete(index, value);
			ApplicationDispatcher.Messages.Dispatch(new Messages.Removed(value));
		}

		/// <summary>
		/// Message payloads for listeners; their constructors are internal, so only this assembly
		/// creates them.
		/// </summary>
		public static class Messages{
			public sealed class Renamed{
				public BackgroundPlaylist Playlist{ get; }

				internal Renamed(BackgroundPlaylist playlist){
					this.Playlist = playlist;
				}

			}

			public sealed class Added{
				public BackgroundPlaylist Playlist{ get; }

				internal Added(BackgroundPlaylist playlist){
					this.Playlist = playlist;
				}

			}

			public sealed class Removed{
				public BackgroundPlaylist Playlist{ get; }

				internal Removed(BackgroundPlaylist playlist){
					this.Playlist = playlist;
				}

			}
		}
	}
}
