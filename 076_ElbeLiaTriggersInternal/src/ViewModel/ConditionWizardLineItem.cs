/*
 * Wizard line that groups all condition lines of a trigger. Each IConditionLineItem is turned into
 * a view model by a factory that also receives the item's position. A drop is reported through a
 * callback registered after construction. Replace and Remove change the displayed lines in place.
 * The header flag alone decides whether the title is visible and whether the subtitle shows the
 * optional text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Zaldaren.Design.Triggers;
using System.Collections.ObjectModel;

namespace ElbeLia.Triggers.Internal.ViewModel;

internal sealed class ConditionWizardLineItem : NotifyPropertyChangedSource, IWizardLineItem
{
    /// <summary>
    /// Stays null until SetConditionMovedAction is called; drops before that are ignored.
    /// </summary>
    private Action<(int OldIndex, int NewIndex)> conditionMoved;

    public string Title { get; }

    public string Subtitle { get; }

    public bool IsHeader { get; }

    public bool IsOptional => false;

    public bool IsElseLine { get; set; }

    public bool UseHighlight => true;

    public bool IsCreateLine => false;

    public Visibility TitleVisibility { get; }

    public bool IsFooter { get; set; }

    public ObservableCollection<ILineItemViewModel> Lines { get; }

    public void SetConditionMovedAction(Action<(int OldIndex, int NewIndex)> action)
    {
        conditionMoved = action;
    }

    public ConditionWizardLineItem(bool isHeader, IReadOnlyList<IConditionLineItem> lines, Func<IConditionLineItem, int, ConditionLineItemViewModel> viewModelFactory)
    {
        Title = Properties.Resources.Conditions;
        IsHeader = isHeader;

        // This Select overload passes each item with its zero-based index to the factory.
        var items = lines.Select(viewModelFactory);
        Lines = new ObservableCollection<ILineItemViewModel>(items);

        TitleVisibility = isHeader ? Visibility.Visible : Visibility.Collapsed;
        Subtitle = isHeader ? Properties.Resources.Optional : string.Empty;
    }

    public void OnItemDropped(int oldIndex, int newIndex)
    {
        // The drop index counts slots before the dragged item is taken out, so a downward move is
        // shifted by one. With five lines, dropping item 1 at 4 gives 3, and dropping at 7 gives
        // 6, which is then clamped to 4.
        if (oldIndex < newIndex)
            newIndex -= 1;

        newIndex = Math.Min(Lines.Count - 1, newIndex);

        conditionMoved?.Invoke((oldIndex, newIndex));
    }

    public void Replace(ConditionLineItemViewModel oldViewModel, ConditionLineItemViewModel viewModel)
    {
        // oldViewModel must be in Lines; otherwise IndexOf returns -1 and the indexer throws.
        var oldIndex = Lines.IndexOf(oldViewModel);
        Lines[oldIndex] = viewModel;
    }

    public void Remove(ITriggerConditionItem[] deletedConditions)
    {
        // Matching uses the underlying legacy condition item. ToArray takes a snapshot so Lines
        // can be changed during the loop.
        foreach (var model in Lines.OfType<ConditionLineItemViewModel>().Where(model => deletedConditions.Contains(model.ConditionItem.Condition.LegacyConditionItem)).ToArray())
        {
            Lines.Remove(model);
        }
    }
}
