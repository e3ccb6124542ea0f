/*
 * View model for one editable block in a wizard line, exposing its enabled and editable flags,
 * tooltip, background rule and an editor view model from the editor factory. Turning IsEditing on
 * hands the block to the shared EditingCoordinator, which switches editing off on the block edited
 * before.
 */
using System.Drawing;
using Zaldaren.Wpf;

namespace ElbeLia.Triggers.Internal.ViewModel;

using System.Windows.Input;

internal class EditableBlockViewModel : VisibleBlockViewModel, IEditableBlockViewModel
{
    private bool isEditing;
    private readonly EditingCoordinator editingCoordinator;
    private bool isFocused;

    public IEditableBlock Block { get; }

    public bool Enabled { get; }

    public bool Editable { get; }

    public bool IsFocused
    {
        get => this.isFocused;
        set
        {
            if (this.isFocused != value)
            {
                this.isFocused = value;
                this.NotifyPropertyChanged();
            }
        }
    }

    public IBlockEditorViewModel EditorViewModel { get; }

    public virtual bool IsEditing
    {
        get
        {
            return this.isEditing;
        }

        set
        {
            if (value == this.isEditing)
            {
                return;
            }

            // Current is set before the field changes; the coordinator sets IsEditing to true on
            // this block again, which re-enters this setter and assigns Current once more, and the
            // coordinator's reference check ends that loop.
            if (value)
            {
                this.editingCoordinator.Current = this;
            }

            this.isEditing = value;
            this.NotifyPropertyChanged();
        }
    }

    public ICommand CancelEditorCommand { get; }

    public string? ToolTip { get; }

    /// <summary>
    /// A background shows for an unassigned block or for any block with a non-empty back colour.
    /// </summary>
    public bool HasBackground => !this.Block.IsAssigned || this.Block.BackColor != Color.Empty;

    public EditableBlockViewModel(
        IEditableBlock editableBlock,
        EditingCoordinator editingCoordinator,
        BlockEditorFactory blockEditorFactory)
        : base(editableBlock)
    {
        this.editingCoordinator = editingCoordinator;
        this.Block = editableBlock;
        this.Enabled = editableBlock.Enabled;
        this.Editable = editableBlock.IsEditable;
        // Blank or whitespace-only tooltips become null.
        this.ToolTip = string.IsNullOrWhiteSpace(editableBlock.Tooltip) ? null : editableBlock.Tooltip;
        this.CancelEditorCommand = new Command(() =>
        {
            this.EditorViewModel?.Cancel();
        });

        this.EditorViewModel = blockEditorFactory.Create(editableBlock);
    }

    public void OnGotFocus()
    {
        this.IsEditing = true;
    }

    public delegate EditableBlockViewModel Factory(IEditableBlock editableBlock);
}
