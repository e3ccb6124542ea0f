/*
 * Base for the survey commands: CanExecute is always true, and CanExecuteChanged subscribers are
 * handed to CommandManager.RequerySuggested, so WPF's global requery drives re-evaluation.
 */
using System;
using System.Windows.Input;

namespace Zaldaren.Design.Localization.Commands;

public abstract class LocalizationCsatSurveyCommand : ICommand
{
    public event EventHandler CanExecuteChanged
    {
        add => CommandManager.RequerySuggested += value;
        remove => CommandManager.RequerySuggested -= value;
    }

    public virtual bool CanExecute(object parameter) => true;

    public abstract void Execute(object parameter);
}
