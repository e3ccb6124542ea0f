/*
 * Exposes one line item to a WPF view as its indentation, one block view model per block, and the
 * line's actions, all captured once when the view model is built.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Collections.ObjectModel;

namespace ElbeLia.Triggers.Internal.ViewModel
{
    /// <summary>
    /// ViewModel for an <see cref="ILineItem"/> instance exposed for display in a WPF view.
    /// </summary>
    /// <seealso cref="NotifyPropertyChangedSource" />
    /// <seealso cref="System.ComponentModel.INotifyPropertyChanged" />
    internal class LineItemViewModel : NotifyPropertyChangedSource, ILineItemViewModel
    {
        public float IndentationLevel { get; }
        public ObservableCollection<BlockViewModel> Blocks { get; }
        public ObservableCollection<ILineAction> Actions { get; }

        public LineItemViewModel(ILineItem lineItem, BlockViewModelFactory blockViewModelFactory, IEnumerable<ILineAction> actions = null)
        {
            // A null actions argument yields an empty collection, so the view can bind to Actions
            // without a null check.
            Actions = new ObservableCollection<ILineAction>(actions ?? Enumerable.Empty<ILineAction>());

            IndentationLevel = lineItem.IndentationLevel;

            // Blocks are converted through the factory and copied at construction, so later
            // changes to the line item's blocks do not reach this collection.
            Blocks = new ObservableCollection<BlockViewModel>(lineItem.Blocks.Select(blockViewModelFactory.Create).ToArray());
        }
    }
}
