/*
 * Closes the window passed as the command parameter; a null or non-window parameter is ignored.
 */
using System.Windows;

namespace Zaldaren.Design.Localization.Commands;

public sealed class LocalizationCsatCloseCommand : LocalizationCsatSurveyCommand
{
    public override void Execute(object parameter)
    {
        if (parameter is Window window)
        {
            window.Close();
        }
    }
}
