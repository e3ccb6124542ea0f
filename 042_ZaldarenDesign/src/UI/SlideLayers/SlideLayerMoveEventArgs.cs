/*
 * Carries the selected slide layers and the drop index for a layer move event.
 */
using System;
using System.Collections.Generic;

namespace Zaldaren.Design.UI.SlideLayers;

public sealed class SlideLayerMoveEventArgs : EventArgs
{
    #region Properties

    internal IEnumerable<ISlideLayer> SelectedItems { get; }
    
    internal int DropTarget { get; }
    
    #endregion Properties
    
    public SlideLayerMoveEventArgs(IEnumerable<ISlideLayer> selectedItems, int dropTarget) 
    {
        // Stored as given, without enumerating it or checking for null.
        SelectedItems = selectedItems;
        DropTarget = dropTarget;
    }
}
