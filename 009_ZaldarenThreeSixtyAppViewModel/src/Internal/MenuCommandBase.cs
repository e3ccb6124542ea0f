using System.Windows.Input;
using Zaldaren.Wpf;

namespace Zaldaren.ThreeSixty.App.ViewModel.Internal
{
    /// <summary>
    /// Base of the menu entries that run a command; subclasses give the text, the command and
    /// whether the entry is enabled, and raise change notifications for the bound text.
    /// </summary>
    internal abstract class MenuCommandBase : NotifyPropertyChangedSource, Design.ViewModel.IMenuCommand
    {
        public abstract string Text { get; }
        public abstract ICommand Command { get; }
        public abstract bool IsEnabled { get; }
    }
}
