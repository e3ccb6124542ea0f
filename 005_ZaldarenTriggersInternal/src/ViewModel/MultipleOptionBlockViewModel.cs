/*
 * An editable block view model for multiple-option blocks that adds a remove command and
 * overridable flag defaults.
 */
using System.Windows;
using System.Windows.Input;
using Zaldaren.Triggers.Internal.ViewModel.Blocks;
using Cmd = Zaldaren.Wpf.Command;

namespace Zaldaren.Triggers.Internal.ViewModel
{
    internal class MultipleOptionBlockViewModel : EditableBlockViewModel
    {

        public Visibility Visibility { get; }

        public ICommand Command { get; }

        public virtual Visibility FlagVisibility { get; } = Visibility.Collapsed;

        public virtual string FlagTooltip { get; } = string.Empty;

        public MultipleOptionBlockViewModel(IWizardMultipleOptionBlock editableBlock) : base(editableBlock)
        {
            // CanRemove is read once here, so this visibility doesn't follow later changes.
            Visibility = editableBlock.CanRemove ? Visibility.Visible : Visibility.Collapsed;
            // Removes the option first, then commits, so the commit sees the block without it.
            Command = new Cmd(()=>
            {
                editableBlock.Remove();
                Commit();
            });
        }
    }
}
