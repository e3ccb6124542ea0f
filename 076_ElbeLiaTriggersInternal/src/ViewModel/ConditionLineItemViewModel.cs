/*
 * View model for one condition line inside a drag-and-drop list. Index is computed through a
 * supplied function each time it is read. Setting Dragging pushes the flag to every visible block
 * before change notification is raised.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Zaldaren.Wpf;
using Zaldaren.Wpf.View;

namespace ElbeLia.Triggers.Internal.ViewModel;

internal sealed class ConditionLineItemViewModel : LineItemViewModel, IDragDropItem
{
    private readonly Func<int> indexFactory;
    private bool dragging;

    /// <summary>
    /// Not stored: each read invokes the factory, so the value follows whatever position the
    /// factory reports at that moment.
    /// </summary>
    public int Index => indexFactory.Invoke();

    public IConditionLineItem ConditionItem { get; }

    public bool Dragging
    {
        get => dragging;
        set
        {
            // Every set propagates and notifies, even when the value is unchanged.
            dragging = value;
            UpdateBlocks();
            NotifyPropertyChanged();
        }
    }

    public ConditionLineItemViewModel(Func<int> indexFactory, ILineItem lineItem,
        BlockViewModelFactory blockViewModelFactory, IEnumerable<ILineAction> actions = null) :
        base(lineItem, blockViewModelFactory, actions)
    {
        this.indexFactory = indexFactory;
        // The line item must implement IConditionLineItem, or this cast throws
        // InvalidCastException.
        ConditionItem = (IConditionLineItem) lineItem;
    }

    private void UpdateBlocks()
    {
        // Only VisibleBlockViewModel blocks carry a dragging state; other blocks are skipped.
        foreach (var block in Blocks.OfType<VisibleBlockViewModel>()) 
            block.IsDragging = Dragging;
    }
}
