using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using NavigationDirection = ElbeLia.Triggers.Internal.View.NavigationDirection;

namespace ElbeLia.Triggers.Internal.ViewModel
{
    /// <summary>
    /// The wizard's view model: its title, the lines of the trigger being edited, keyboard
    /// navigation between blocks, the check made before OK closes it, and the text of its lines
    /// for the automation service.
    /// </summary>
    internal sealed class TriggerWizardViewModel : NotifyPropertyChangedSource
    {
        private readonly CurrentWizardLines currentWizardLines;
        private readonly EditingCoordinator editingCoordinator;

        public string Title { get; }

        public ObservableCollection<IWizardLineItem> Lines
        {
            get { return this.currentWizardLines.Lines; }
        }

        /// <summary>
        /// The trigger the wizard edits, which the automation service changes directly.
        /// </summary>
        public ITrigger AutomationTrigger
        {
            get { return this.currentWizardLines.Trigger; }
        }

        public TriggerWizardViewModel(string title, CurrentWizardLines currentWizardLines, EditingCoordinator editingCoordinator)
        {
            this.Title = title;
            this.currentWizardLines = currentWizardLines;
            this.editingCoordinator = editingCoordinator;
        }

        /// <summary>
        /// Moves editing to the next or previous block; false when there is none.
        /// </summary>
        public bool Navigate(NavigationDirection navigationDirection)
        {
            return this.editingCoordinator.NavigateFromLastEdit(navigationDirection);
        }

        /// <summary>
        /// Starts editing the block last edited (the first block when none was).
        /// </summary>
        public void EditCurrentBlock()
        {
            var (lineIndex, blockIndex) = this.editingCoordinator.LastEditedIndex;
            this.editingCoordinator.EditBlock(lineIndex, blockIndex, 1);
        }

        /// <summary>
        /// Cancel always closes. OK closes only when every validated block is valid; otherwise the
        /// first invalid block is highlighted and focused and the wizard stays open.
        /// </summary>
        public bool CanClose(bool? dialogResult)
        {
            if (dialogResult != true)
            {
                return true;
            }

            var invalid = this.ValidationBlocks().Where(block => !block.IsValid).ToList();
            for (int i = 0; i < invalid.Count; i++)
            {
                invalid[i].Highlight(i == 0);
            }

            return invalid.Count == 0;
        }

        /// <summary>
        /// One text a line: the section title, then the text of each block of the line.
        /// </summary>
        public IReadOnlyList<string> GetAutomationLines()
        {
            var lines = new List<string>();
            foreach (var wizardLine in this.Lines)
            {
                if (!string.IsNullOrEmpty(wizardLine.Title))
                {
                    lines.Add(wizardLine.Title);
                }

                foreach (var line in wizardLine.Lines)
                {
                    var text = string.Join(" ", line.Blocks.Select(BlockText).Where(blockText => !string.IsNullOrEmpty(blockText)));
                    if (text.Length > 0)
                    {
                        lines.Add(text);
                    }
                }
            }

            return lines;
        }

        /// <summary>
        /// The placeholder of each block whose value is not valid.
        /// </summary>
        public IReadOnlyList<string> GetAutomationValidationMessages()
        {
            return this.ValidationBlocks().Where(block => !block.IsValid).OfType<TextEntryBlockViewModel>().Select(block => block.Placeholder).ToList();
        }

        public void RefreshAutomationLines()
        {
            this.currentWizardLines.Update();
            this.NotifyPropertyChanged(nameof(this.Lines));
        }

        private IEnumerable<IValidationBlock> ValidationBlocks()
        {
            return this.Lines.SelectMany(wizardLine => wizardLine.Lines).SelectMany(line => line.Blocks).OfType<IValidationBlock>();
        }

        private static string BlockText(BlockViewModel block)
        {
            switch (block)
            {
                case LineCreateViewModel _:
                    return null;
                case VisibleBlockViewModel visible:
                    return visible.DisplayText;
                case TextEntryBlockViewModel textEntry:
                    return string.IsNullOrEmpty(textEntry.Value) ? textEntry.Placeholder : textEntry.Value;
                default:
                    return null;
            }
        }
    }
}
