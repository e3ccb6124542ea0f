/*
 * Manages a set of slide layers. It exposes the current layers, whether the selection can be
 * deleted and the dim state, and raises events when sub-slides or a thumbnail change. It creates
 * layers and, for the layers it is given, deletes, moves, duplicates, renames, checks name
 * uniqueness, sets visibility and selection, copies, pastes, edits properties and toggles
 * visibility locks. It is disposable, so whoever holds it must dispose of it.
 */
using Zaldaren.Design.UI.SlideLayers;
using Zaldaren.Timeline.Interfaces.Model;
using System;
using System.Collections.Generic;

namespace Zaldaren.Design.UI.SlideLayers
{
    public interface ISlideLayerManager : IDisposable
    {
        event EventHandler SubSlidesChanged;
        event TimeManagerHandler ThumbnailChanged;

        bool CanDeleteSelection { get; }
        bool Dim { get; }

        IEnumerable<ISlideLayer> SlideLayers { get; }

        void Create();
        void Delete(IEnumerable<ISlideLayer> items);
        /// <summary>
        /// Moves layers by a relative SlideLayerMoveOperation; the overload below moves them to an
        /// absolute drop target index instead.
        /// </summary>
        void MoveItems(SlideLayerMoveOperation moveOperation, IEnumerable<ISlideLayer> items);
        void MoveItems(IEnumerable<ISlideLayer> items, int dropTargetIndex);
        void Duplicate(IEnumerable<ISlideLayer> items);
        void SetName(ISlideLayer item, string name);
        bool IsUniqueLayerName(ISlideLayer item, string name);
        void UpdateVisibleLayers();
        void SetVisibility(IEnumerable<ISlideLayer> items, bool visibility);
        void SetSelection(IEnumerable<ISlideLayer> selectedItems);
        void SetDim(bool dimmed);
        void Copy(IEnumerable<ISlideLayer> items);
        void Paste();
        void EditProperties(IEnumerable<ISlideLayer> items);
        void ToggleVisibilityLock(ISlideLayer slideLayer);
    }
}
