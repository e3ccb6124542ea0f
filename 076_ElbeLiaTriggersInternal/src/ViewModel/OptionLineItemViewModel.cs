/*
 * Line view model for an option. It has no indentation, an empty action list, and a single block:
 * a checkbox bound to the boolean option unit.
 */
using System.Linq;
using Zaldaren.Design.Triggers;
using ElbeLia.Triggers.Internal.ViewModel.Blocks;
using System.Collections.ObjectModel;

namespace ElbeLia.Triggers.Internal.ViewModel;

internal sealed class OptionLineItemViewModel : global::NotifyPropertyChangedSource, ILineItemViewModel
{
    #region Implementation of ILineItemViewModel

    /// <inheritdoc />
    public float IndentationLevel => 0;

    /// <inheritdoc />
    public ObservableCollection<ILineAction> Actions { get; } = new();

    /// <inheritdoc />
    public ObservableCollection<BlockViewModel> Blocks { get; }

    public OptionLineItemViewModel(ITrigger trigger, ITriggerUnit<bool> optionUnit, ILineItem lineItem,
        BlockViewModelFactory blockViewModelFactory)
    {
        // Each of the source line's blocks becomes a view model through the factory and is nested
        // inside the checkbox, so the checkbox label is made of those blocks.
        Blocks = new ObservableCollection<BlockViewModel>
                 {
                     new CheckBoxWithBlocksViewModel(
                         trigger,
                         optionUnit,
                         lineItem.Blocks.Select(blockViewModelFactory.Create))
                 };
    }

    #endregion Implementation of ILineItemViewModel
}
