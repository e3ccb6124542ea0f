using System;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Zaldaren.Design.UI;
using Zaldaren.Undo;
using Zaldaren.Wpf;
using Zaldaren.Wpf.Icons;

namespace ElbeLia.AI.Chat.UI.ViewModel.ToolViewModels;

/// <summary>
/// The view model of a tool's card in the chat: its title, its buttons and the undo of the changes the
/// tool made in its undo group.
/// </summary>
internal abstract class ToolViewModelBase : NotifyPropertyChangedSource, IToolViewModel, IDisposable
{
    private bool displayToolView = true;
    private bool undone;
    private IUndoGroup? undoGroup;

    protected ToolViewModelBase(IStorylineContext storylineContext, IUndoGroup? undoGroup = null)
    {
        StorylineContext = storylineContext;
        this.undoGroup = undoGroup;
        UndoCommand = new Command(Undo, () => UndoEnabled);
        Buttons.CollectionChanged += (_, _) => NotifyPropertyChanged(nameof(AreButtonsHidden));
        RightButtons.CollectionChanged += (_, _) => NotifyPropertyChanged(nameof(AreButtonsHidden));
    }

    protected IStorylineContext StorylineContext { get; }

    /// <summary>
    /// A card made while its tool still streams gets the undo group later, when the tool has run.
    /// </summary>
    protected IUndoGroup? UndoGroup
    {
        get => undoGroup;
        set
        {
            undoGroup = value;
            NotifyPropertyChanged(nameof(SupportsUndo));
            NotifyPropertyChanged(nameof(UndoEnabled));
        }
    }

    public abstract string Title { get; }

    public virtual string UndoButtonText => "Undo";

    public virtual IconType UndoIconType => IconType.UndoArrow;

    public ICommand UndoCommand { get; }

    public virtual bool SupportsUndo => UndoGroup != null;

    public bool UndoEnabled => SupportsUndo && !undone;

    public virtual bool ShowBorder => true;

    public ObservableCollection<ToolButtonViewModel> Buttons { get; } = new();

    public ObservableCollection<ToolButtonViewModel> RightButtons { get; } = new();

    public bool AreButtonsHidden => Buttons.Count == 0 && RightButtons.Count == 0;

    public bool DisplayToolView
    {
        get => displayToolView;
        set => SetField(ref displayToolView, value);
    }

    /// <summary>
    /// Takes back what the tool changed: its undo group is rolled back once.
    /// </summary>
    protected virtual void Undo()
    {
        if (!UndoEnabled)
        {
            return;
        }

        UndoGroup!.Rollback();
        undone = true;
        NotifyPropertyChanged(nameof(UndoEnabled));
    }

    public virtual void Dispose()
    {
    }
}
