/*
 * Tracks which editable block of the wizard lines is being edited and moves editing forwards or
 * backwards between blocks. A position is a line index into CurrentWizardLines.Lines plus a block
 * index into that line item's selectable blocks. Only the first MultipleOptionBlockViewModel of a
 * line item counts as a selectable block. Setting Current switches editing off on the previous
 * block, switches it on for the new one, and records the new position. Commit refreshes the edited
 * section, restores focus at the same position, then navigates once the dispatcher reaches Loaded
 * priority.
 */
using System.Collections.Generic;
using System;
using System.Linq;
namespace ElbeLia.Triggers.Internal.ViewModel;

using System.Windows.Threading;
using ElbeLia.Triggers.Internal.View;

internal sealed class EditingCoordinator
{
    private IEditableBlockViewModel? current;
    private readonly CurrentWizardLines currentWizardLines;
    private IEditableBlockViewModel? previousBlock;
    /// <summary>
    /// Null until a block has been edited; LastEditedIndex then reads (0, 0) and
    /// NavigateFromLastEdit refuses to move.
    /// </summary>
    private (int LineIndex, int BlockIndex)? lastEditedIndex;

    private IEditableBlockViewModel? PreviousBlock
    {
        get => this.previousBlock;
        set
        {
            // Replacing the previous block clears its focus flag; assigning the same block again
            // does nothing.
            if (!ReferenceEquals(this.previousBlock, value))
            {
                if (this.previousBlock is not null)
                {
                    this.previousBlock.IsFocused = false;
                }

                this.previousBlock = value;
            }
        }
    }

    public IEditableBlockViewModel? Current
    {
        get => this.current;
        set
        {
            if (!ReferenceEquals(this.current, value))
            {
                this.current = value;
                // UpdateStates runs while PreviousBlock still points at the old block, so that
                // block loses editing first; setting Current to null leaves PreviousBlock and
                // LastEditedIndex as they were.
                UpdateStates();

                if (this.current is not null)
                {
                    this.PreviousBlock = this.current;
                    // The position is found by scanning for the block whose IsEditing is true,
                    // which UpdateStates has just set.
                    this.LastEditedIndex = this.GetCurrentEditingIndex();
                }
            }

            void UpdateStates()
            {
                if (this.PreviousBlock is not null)
                {
                    this.PreviousBlock.IsEditing = false;
                }

                if (this.current is not null)
                {
                    this.current.IsEditing = true;
                    this.current.IsFocused = true;
                }
            }
        }
    }

    public (int LineIndex, int BlockIndex) LastEditedIndex
    {
        get => this.lastEditedIndex ?? default;
        private set => this.lastEditedIndex = value;
    }

    public EditingCoordinator(CurrentWizardLines currentWizardLines)
    {
        this.currentWizardLines = currentWizardLines;
    }

    public bool Navigate(NavigationDirection navigationDirection)
    {
        if (!this.Navigate(navigationDirection, this.GetCurrentEditingIndex()))
        {
            // After a failed move, the remembered position still shifts one block in that
            // direction.
            this.UpdateLastEditedIndex(navigationDirection);
            return false;
        }

        return true;
    }

    public bool NavigateFromLastEdit(NavigationDirection navigationDirection)
    {
        if (this.lastEditedIndex is null)
        {
            return false;
        }

        if (this.Navigate(navigationDirection, this.LastEditedIndex))
        {
            return true;
        }

        this.UpdateLastEditedIndex(navigationDirection);
        return false;
    }

    private void UpdateLastEditedIndex(NavigationDirection navigationDirection)
    {
        // Example: (2, 3) becomes (2, 2) going backwards and (2, 4) otherwise; no bounds apply, so
        // (0, 0) going backwards gives (0, -1).
        this.LastEditedIndex = navigationDirection == NavigationDirection.Backwards ? (this.LastEditedIndex.LineIndex, this.LastEditedIndex.BlockIndex - 1) : (this.LastEditedIndex.LineIndex, this.LastEditedIndex.BlockIndex + 1);
    }

    private bool Navigate(NavigationDirection navigationDirection, (int LineIndex, int BlockIndex) currentIndex)
    {
        // None and any other value report success without moving.
        return navigationDirection switch
        {
            NavigationDirection.Backwards => this.EditBlock(currentIndex.LineIndex, currentIndex.BlockIndex - 1, -1),
            NavigationDirection.Forwards => this.EditBlock(currentIndex.LineIndex, currentIndex.BlockIndex + 1, 1),
            _ => true
        };
    }

    public void Cancel() => this.Current = null;

    public void Commit(NavigationDirection navigationDirection)
    {
        this.Update();

        // Navigation waits until Loaded priority so the rebuilt lines are laid out before a block
        // is picked; None clears the current block first.
        Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Loaded, () =>
        {
            if (navigationDirection == NavigationDirection.None)
            {
                this.Current = null;
            }

            this.Navigate(navigationDirection, this.LastEditedIndex);
        });
    }

    public void NotifyConditionsAltered()
    {
        this.currentWizardLines.UpdateConditions();
    }

    private void Update()
    {
        this.currentWizardLines.UpdateSection(this.LastEditedIndex.LineIndex, this.LastEditedIndex.BlockIndex);
        RecoverFocus();

        void RecoverFocus()
        {
            // After the rebuild, whatever block now sits at the last edited position is focused
            // and becomes PreviousBlock without being made Current.
            var block = this.GetBlockAtIndex(this.LastEditedIndex.LineIndex, this.LastEditedIndex.BlockIndex, this.currentWizardLines.Lines);
            if (block is not null)
            {
                block.IsFocused = true;
                this.PreviousBlock = block;
            }
        }
    }

    private (int LineIndex, int BlockIndex) GetCurrentEditingIndex()
    {
        var value = this.currentWizardLines.Lines
            .SelectMany((wizardLineItem, wizardLineIndex) => wizardLineItem.Lines
                .SelectMany(model => GetSelectableBlocks(model.Blocks))
                .Select((block, blockIndex) => (Block: block, LineIndex: wizardLineIndex, BlockIndex: blockIndex)))
            .FirstOrDefault(blockTuple => blockTuple.Block.IsEditing);

        // With no block in editing mode the scan yields the default tuple, whose Block is null,
        // and the position falls back to (0, 0).
        return value.Equals(default((IEditableBlockViewModel Block, int LineIndex, int BlockIndex))) ? (0, 0) : (value.LineIndex, value.BlockIndex);
    }

    public IEditableBlockViewModel? GetBlockAtIndex(int lineIndex, int blockIndex, IList<IWizardLineItem> linesToSearch)
    {
        // Out-of-range indexes return null instead of throwing.
        if (lineIndex < 0 || lineIndex >= linesToSearch.Count || blockIndex < 0)
        {
            return null;
        }

        var blocks = linesToSearch[lineIndex].Lines.SelectMany(line => GetSelectableBlocks(line.Blocks)).ToList();
        if (blocks.Count == 0 || blockIndex >= blocks.Count)
        {
            return null;
        }

        return blocks[blockIndex];
    }

    /// <summary>
    /// Edits the block at the given position when it exists and is enabled, and otherwise searches
    /// line by line. Forwards (1) restarts at block 0 of the next line, so a disabled block skips
    /// the rest of its line. Backwards (-1) restarts at the last selectable block of the previous
    /// line. Example: going forwards from (1, 5) on a line with three blocks finds nothing, so the
    /// search retries at (2, 0). Running off either end clears Current and PreviousBlock and
    /// returns false.
    /// </summary>
    public bool EditBlock(int desiredLineIndex, int desiredBlockIndex, int searchDirection)
    {
        var lines = this.currentWizardLines.Lines.ToList();
        if (lines.Count == 0)
        {
            return false;
        }

        var block = this.GetBlockAtIndex(desiredLineIndex, desiredBlockIndex, lines);
        if (block is not null && block.Enabled)
        {
            this.Current = block;
            return true;
        }

        if (searchDirection == 1)
        {
            if (desiredLineIndex >= lines.Count)
            {
                this.Current = null;
                this.PreviousBlock = null;
                return false;
            }

            return this.EditBlock(desiredLineIndex + searchDirection, 0, searchDirection);
        }

        if (searchDirection == -1)
        {
            if (desiredLineIndex == 0)
            {
                this.Current = null;
                this.PreviousBlock = null;
                return false;
            }

            // An empty previous line gives index -1, which finds no block and moves back another
            // line.
            var blocks = lines[desiredLineIndex + searchDirection].Lines.SelectMany(line => GetSelectableBlocks(line.Blocks)).ToList();
            return this.EditBlock(desiredLineIndex + searchDirection, blocks.Count - 1, searchDirection);
        }

        throw new ArgumentException("Search direction must be 1 or -1");
    }

    /// <summary>
    /// Yields editable blocks in order but keeps only the first MultipleOptionBlockViewModel, so
    /// later option blocks in the same sequence get no index.
    /// </summary>
    private static IEnumerable<IEditableBlockViewModel> GetSelectableBlocks(IEnumerable<BlockViewModel> blocks)
    {
        var firstReturned = false;
        foreach (var block in blocks.OfType<IEditableBlockViewModel>())
        {
            if (block is MultipleOptionBlockViewModel)
            {
                if (firstReturned)
                {
                    continue;
                }

                firstReturned = true;
            }

            yield return block;
        }
    }
}
