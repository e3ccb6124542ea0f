/*
 * Shows the selected issue, switching the display language first when needed: an ILanguage
 * parameter wins, otherwise a multi-language project switches to the issue's own language. Each
 * switch commits the slide view before changing the language. Nothing happens without a selected
 * issue.
 */
namespace Zaldaren.Design.ErrorList.Commands;

using Zaldaren.Design.ErrorList.ViewModel;
using Zaldaren.Translation;

public sealed class ShowIssueCommand : BaseErrorListCommand
{
    private IErrorListViewModel viewModel;

    public ShowIssueCommand(IErrorListViewModel viewModel)
    {
        this.viewModel = viewModel;
    }

    public override void Execute(object parameter)
    {
        if (this.viewModel.SelectedIssue != null)
        {
            if (parameter is ILanguage language)
            {
                // ReSharper disable once MissingIndent
                Design.Commands.BaseCommand.SlideView?.Commit(false, true);
                ProjectProvider.Current.Languages.SetDisplayLanguage(language, DisplayLanguageChangeReason.IssueShown);
            }
            else if (ProjectProvider.Current.IsMultiLanguageProject)
            {
                Design.Commands.BaseCommand.SlideView?.Commit(false, true);
                ProjectProvider.Current.Languages.SetDisplayLanguage(this.viewModel.SelectedIssue.Language, DisplayLanguageChangeReason.IssueShown);
            }

            // Reached also when no language switch happened, e.g. in a single-language project
            // with no language parameter.
            this.viewModel.SelectedIssue.Show(this.viewModel);
        }
    }
}
