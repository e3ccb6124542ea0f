/*
 * A history-tracked collection of BackgroundPlaylist items that rebuilds each child from XML
 * through CreateChildItem. It also defines the message types about playlists.
 * BackgroundPlaylist.Name dispatches Renamed; Added and Removed have the same shape and carry the
 * affected playlist.
 */
using System.Xml.Linq;
using Zaldaren.History;
using Zaldaren.Package;
using Zaldaren.Runtime.Serialization;
using System;

namespace Zaldaren.Design.BackgroundAudio
{
    [Serializable]
    public sealed class BackgroundPlaylists : HistoryCollectionBase<BackgroundPlaylist>
    {
        public const string LocalName = "playlists";

        public BackgroundPlaylists() { }
        public BackgroundPlaylists(BackgroundPlaylists other, CopyOptions copyOptions)
            : base(other, copyOptions) { }
        public BackgroundPlaylists(XElement xelement, IXContext context) : base(xelement, context) { }

        protected override BackgroundPlaylist CreateChildItem(XElement xelement, IXContext context)
        {
            // Called for each child element when the collection is read from XML. Playlists need
            // no parent reference, unlike tracks.
            return new BackgroundPlaylist(xelement, context);
        }

        public static class Messages
        {
            public sealed class Renamed
            {
                public BackgroundPlaylist Playlist { get; }
                /// <summary>
                /// The internal constructors mean only this assembly can create these messages;
                /// subscribers elsewhere can only read Playlist.
                /// </summary>
                internal Renamed(BackgroundPlaylist playlist)
                {
                    Playlist = playlist;
                }
            }
            public sealed class Added
            {
                public BackgroundPlaylist Playlist { get; }
                internal Added(BackgroundPlaylist playlist)
                {
                    Playlist = playlist;
                }
            }
            public sealed class Removed
            {
                public BackgroundPlaylist Playlist { get; }
                internal Removed(BackgroundPlaylist playlist)
                {
                    Playlist = playlist;
                }
            }
        }
    }
}
