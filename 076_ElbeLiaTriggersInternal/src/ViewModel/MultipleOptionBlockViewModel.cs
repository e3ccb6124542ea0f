/*
 * Edits a multiple-option block and commits through the editing coordinator only when editing ends
 * with a checked state that differs from the one captured at construction. It also exposes a
 * remove command that deletes the block and commits, shown only when the block can be removed.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using ElbeLia.Triggers.Internal.View;
using ElbeLia.Triggers.Internal.ViewModel.Blocks;
using Zaldaren.Wpf;

namespace ElbeLia.Triggers.Internal.ViewModel
{
    internal class MultipleOptionBlockViewModel : EditableBlockViewModel
    {
        public delegate MultipleOptionBlockViewModel Factory(IWizardMultipleOptionBlock editableBlock);

        private readonly IWizardMultipleOptionBlock editableBlock;
        private readonly EditingCoordinator editingCoordinator;
        private readonly IEnumerable<bool> checkedState;

        public Visibility Visibility { get; }

        public ICommand Command { get; }

        public override bool IsEditing
        {
            get => base.IsEditing;
            set
            {
                // Commits only on a true-to-false change, comparing option by option, in order,
                // against the snapshot taken when the view model was created.
                if (!value && base.IsEditing && !checkedState.SequenceEqual(editableBlock.GetOptionsCheckedState()))
                {
                    editingCoordinator.Commit(NavigationDirection.None);
                }

                base.IsEditing = value;
            }
        }

        public MultipleOptionBlockViewModel(IWizardMultipleOptionBlock editableBlock, EditingCoordinator editingCoordinator, BlockEditorFactory blockEditorFactory) : base(editableBlock, editingCoordinator, blockEditorFactory)
        {
            this.editableBlock = editableBlock;
            this.editingCoordinator = editingCoordinator;
            Visibility = editableBlock.CanRemove ? Visibility.Visible : Visibility.Collapsed;
            // IsEditing compares against this snapshot, which is taken once and not refreshed
            // after a commit.
            checkedState = editableBlock.GetOptionsCheckedState();
            Command = new Command(() =>
            {
                editableBlock.Remove();
                editingCoordinator.Commit(NavigationDirection.None);
            });
        }
    }
}
