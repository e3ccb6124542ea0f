/*
 * Drives the autocomplete editor for a combo-box block. Options, custom text and highlighting go
 * to the block, while commit, cancel and navigation go to the shared editing coordinator. Category
 * filters are set once at construction, and categories are shown only when the block supplies
 * categorized options.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ElbeLia.Triggers.Internal.ViewModel;

internal class ComboBoxBlockEditorViewModel : AutoCompleteBoxViewModelBase, IBlockEditorViewModel
{
    public delegate ComboBoxBlockEditorViewModel Factory(IComboBoxBlock comboBoxBlock);

    private readonly IComboBoxBlock comboBoxBlock;
    protected readonly EditingCoordinator editingCoordinator;

    public override ITriggerOption HighlightedTriggerOption
    {
        set => comboBoxBlock.OptionHighlighted(value);
    }

    public bool MultipleSelection { get; }

    public override string CustomText
    {
        get => comboBoxBlock.CustomText;
        set
        {
            // Writes only when custom text is allowed and the value actually differs, then commits
            // without moving, so repeating the same input causes no extra commit.
            if (comboBoxBlock.AllowCustomText && CustomText != value)
            {
                comboBoxBlock.CustomText = value;
                editingCoordinator.Commit(View.NavigationDirection.None);
            }
        }
    }

    public ComboBoxBlockEditorViewModel(IComboBoxBlock comboBoxBlock, EditingCoordinator editingCoordinator)
    {
        this.comboBoxBlock = comboBoxBlock;
        this.editingCoordinator = editingCoordinator;
        MultipleSelection = comboBoxBlock.MultipleSelection;
        Options = new(comboBoxBlock.GroupedOptions);
        InitializeOptions();
    }

    private void InitializeOptions()
    {
        if (comboBoxBlock is ICategorizedOptions categorizedOptions)
        {
            SelectedCategoryFilter = CategoryFilters.NavigateToSelected(categorizedOptions.CategorizedOptions);

            // When custom text is already applied, the filter holding the text-input option is
            // chosen instead; if no filter has one, FirstOrDefault leaves the selection null.
            if (comboBoxBlock is ICustomTextCategorizedOptions { CustomTextApplied: true })
            {
                SelectedCategoryFilter = CategoryFilters.FirstOrDefault(filter => filter.Options.OfType<TextInputTriggerOption>().Any());
            }

            ShowCategories = true;
        }
        else
        {
            SelectedCategoryFilter = CategoryFilters.NavigateToSelected(comboBoxBlock.GroupedOptions.ToList());
            ShowCategories = false;
        }
    }

    /// <summary>
    /// Clears the highlight first, then selects the chosen item if there is one, and only then
    /// commits in the requested direction; a null selection still commits.
    /// </summary>
    public override void Commit(ITriggerOption selectedItem, View.NavigationDirection navigationDirection)
    {
        Commit(View.NavigationDirection.None);

        if (selectedItem is not null)
        {
            selectedItem.Select();
        }

        editingCoordinator.Commit(navigationDirection);
    }

    protected override IEnumerable<ITriggerOption> GetAvailableOptions()
    {
        return comboBoxBlock.Options;
    }

    public void Commit(View.NavigationDirection navigationDirection)
    {
        HighlightedTriggerOption = null;
    }

    public override bool UpdateEditing(View.NavigationDirection navigationDirection)
    {
        return editingCoordinator.Navigate(navigationDirection);
    }

    /// <summary>
    /// Clears the highlight before handing the cancellation to the coordinator.
    /// </summary>
    public override void Cancel()
    {
        HighlightedTriggerOption = null;
        editingCoordinator.Cancel();
    }

    public override Action GetSelectCustomAction()
    {
        return comboBoxBlock.GetSelectCustomAction();
    }
}
