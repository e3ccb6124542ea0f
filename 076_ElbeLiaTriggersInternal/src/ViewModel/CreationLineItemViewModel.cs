/*
 * Single-block line used for a creation entry, indented one level less than requested and never
 * below zero.
 */
using System;
using System.Collections.ObjectModel;

namespace ElbeLia.Triggers.Internal.ViewModel;

internal sealed class CreationLineItemViewModel : NotifyPropertyChangedSource, ILineItemViewModel
{
    public float IndentationLevel { get; }

    public ObservableCollection<BlockViewModel> Blocks { get; }
    
    public ObservableCollection<ILineAction> Actions { get; } = new();

    public CreationLineItemViewModel(BlockViewModel blockViewModel, float indentationLevel)
    {
        // For example, 2 becomes 1 and 0.5 becomes 0, because Max clamps -0.5.
        IndentationLevel = Math.Max(0, indentationLevel - 1);
        Blocks = new ObservableCollection<BlockViewModel>
        {
            blockViewModel
        };
    }
}
