/*
 * Contract for a table of contents. It holds entries for one scene or for the whole toc, finds the
 * entry for a slide, and keeps deleted items and a user-reordered flag. It can also sync to the
 * project, back up and restore entries, apply a TocDelta, and raise TocGenerating.
 */
using System.Collections.Generic;

using Zaldaren.Collections;
using Zaldaren.Globalization;
using Zaldaren.ProjectVisitor;

namespace Zaldaren.Design.Publish.Player.Toc.Model
{
    public interface ITableOfContents : ICollectionItem, IDisplayedTranslationNode
    {

        List<ITocEntry> DeletedItems { get; }

        bool ItemOrderChangedByUser { get; }

        void SyncTocToProject();
        string GetSlideTitle( ISlide slide );

        ITocEntry GetEntry( ICollectionItem slide );
        ITocEntries GetToc( IScene scene = null );

        void SetToc( ITocEntries entries );
        void SetEntriesForScene( IScene scene, ITocEntries newSceneEntries, List<ITocEntry> hiddenEntries );
        void Reset();

        void BackupEntries();

        void RestoreEntries();

        void ApplyDelta( TocDelta delta );

        event TocGeneratingEventHandler TocGenerating;

    }

    public delegate void TocGeneratingEventHandler( object sender, TocGeneratingEventArgs e );

    /// <summary>
    /// Receives the order as a non-generic IEnumerable, so items arrive typed as object and need a
    /// cast.
    /// </summary>
    public delegate void TocOrderProcessorHandler(System.Collections.IEnumerable tocOrder );
}
