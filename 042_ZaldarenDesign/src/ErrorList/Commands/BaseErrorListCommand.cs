/*
 * Base for the error list's ICommand implementations, enabled by default, with CanExecuteChanged
 * wired to CommandManager.RequerySuggested.
 */
namespace Zaldaren.Design.ErrorList.Commands;

using System;
using System.Windows.Input;

public abstract class BaseErrorListCommand : ICommand
{
    /// <summary>
    /// Handlers join WPF's requery event, so CanExecute is re-read whenever CommandManager suggests
    /// it, not on explicit raises.
    /// </summary>
    public event EventHandler CanExecuteChanged
    {
        add => CommandManager.RequerySuggested += value;
        remove => CommandManager.RequerySuggested -= value;
    }

    public virtual bool CanExecute(object parameter)
    {
        return true;
    }

    public abstract void Execute(object parameter);
}
