/*
 * A serialized, thread-safe list of toc entries that knows its owning table of contents. It can be
 * cloned, flattened, searched, pruned, checked for a scene, slide or matching entry, and can have
 * entries inserted after a scene or slide or into a scene.
 */
using System.Collections.Generic;

using Zaldaren.Runtime.Serialization;
using Zaldaren.Collections;
using Zaldaren.Collections.Generic;

namespace Zaldaren.Design.Publish.Player.Toc.Model
{
    public interface ITocEntries : ISerializedCollectionBase<ITocEntry>, IThreadSafeList<ITocEntry>
    {
        ITableOfContents TableOfContents { get; set; }

        void RemoveEntry( ITocEntry toRemove );

        List<ITocEntry> Flatten();

        ITocEntries Clone();

        ITocEntry Find( System.Predicate<ITocEntry> predicate, bool deep );

        bool ContainsMatchingReferenceItem( ITocEntry entry );

        bool ContainsScene( IScene scene );

        bool ContainsSlide( ISlide slide );

        void InsertEntryAfter( IScene toInsertAfter, ITocEntry toInsert );

        void InsertEntryAfter( ISlide toInsertAfter, ITocEntry toInsert );

        void InsertEntryIntoScene( IScene toInsertInto, ITocEntry toInsert );

        bool Prune( System.Predicate<ITocEntry> match, bool ignoreChildren );


        void ForceAdd( ITocEntry entry );

    }
}
