/*
 * A history-tracked collection of BackgroundTrack items that keeps a reference to the owning
 * playlist. It hands that reference to every track it builds from XML, so those tracks report the
 * right asset consumer. The copy constructor clones the owner reference through ObjectCloner with
 * the same copy options.
 */
using System.Xml.Linq;
using Zaldaren.History;
using Zaldaren.Runtime.Serialization;
using System;

namespace Zaldaren.Design.BackgroundAudio
{
    [Serializable]
    public sealed class BackgroundTracks : HistoryCollectionBase<BackgroundTrack>
    {
        private readonly BackgroundPlaylist backgroundPlaylist;
        public const string LocalName = "tracks";

        public BackgroundTracks(BackgroundPlaylist backgroundPlaylist)
        {
            this.backgroundPlaylist = backgroundPlaylist;
        }
        public BackgroundTracks(BackgroundTracks other, CopyOptions copyOptions)
            : base(other, copyOptions)
        {
            // The owner reference is cloned under the same copy options as the items, rather than
            // shared with the source collection.
            backgroundPlaylist = ObjectCloner.CloneMember(other.backgroundPlaylist, copyOptions);
        }
        public BackgroundTracks(XElement xelement, IXContext context, BackgroundPlaylist backgroundPlaylist) : base(xelement, context)
        {
            this.backgroundPlaylist = backgroundPlaylist;
        }

        protected override BackgroundTrack CreateChildItem(XElement xelement, IXContext context)
        {
            // Each child built from XML gets this collection's owning playlist, which is the
            // consumer in its ConsumerAdded and ConsumerRemoved messages.
            return new BackgroundTrack(xelement, context, backgroundPlaylist);
        }
    }
}
