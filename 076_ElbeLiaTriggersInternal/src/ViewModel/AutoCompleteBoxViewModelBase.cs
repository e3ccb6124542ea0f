using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Zaldaren.Wpf;
using NavigationDirection = ElbeLia.Triggers.Internal.View.NavigationDirection;

namespace ElbeLia.Triggers.Internal.ViewModel;

/// <summary>
/// Base of the editors shown as an auto-complete box: the options, the category shown, the
/// typed text, and the commit, cancel and navigation a subclass gives them.
/// </summary>
internal abstract class AutoCompleteBoxViewModelBase : NotifyPropertyChangedSource
{
    private CategoryFilter selectedCategoryFilter;
    private string text;

    public ObservableCollection<ITriggerOption> Options { get; protected set; }

    public CategoryFilters CategoryFilters { get; } = new();

    public CategoryFilter SelectedCategoryFilter
    {
        get => selectedCategoryFilter;
        set
        {
            selectedCategoryFilter = value;
            NotifyPropertyChanged();
        }
    }

    public bool ShowCategories { get; protected set; }

    public string Text
    {
        get => text;
        set
        {
            text = value;
            NotifyPropertyChanged();
        }
    }

    public ICommand BackCommand { get; }

    /// <summary>
    /// True when the category shown takes typed text as its value.
    /// </summary>
    public bool IsTextInputMode => SelectedCategoryFilter?.Options.OfType<TextInputTriggerOption>().Any() ?? false;

    /// <summary>
    /// True when any of the editor's options takes typed text.
    /// </summary>
    public bool SupportsTextInput => GetAvailableOptions().OfType<TextInputTriggerOption>().Any();

    public virtual ITriggerOption HighlightedTriggerOption
    {
        set { }
    }

    public virtual string CustomText { get; set; }

    protected AutoCompleteBoxViewModelBase()
    {
        BackCommand = new Command(() => SelectedCategoryFilter = CategoryFilters.GoBack());
    }

    public abstract void Commit(ITriggerOption selectedItem, NavigationDirection navigationDirection);

    protected abstract IEnumerable<ITriggerOption> GetAvailableOptions();

    public virtual bool UpdateEditing(NavigationDirection navigationDirection) => false;

    public virtual void Cancel()
    {
    }

    public virtual Action GetSelectCustomAction() => null;

    /// <summary>
    /// Shows the categories under an expandable option.
    /// </summary>
    public void SetCategories(ExpandableTriggerOption expandableOption)
    {
        SelectedCategoryFilter = CategoryFilters.Expand(expandableOption.CategorizedOptions);
    }

    /// <summary>
    /// Shows the next (forward) or previous category.
    /// </summary>
    public void MoveFilter(bool forward)
    {
        SelectedCategoryFilter = CategoryFilters.Move(SelectedCategoryFilter, forward);
    }
}
