/*
 * Forwards execution to the view model's SubmitSurvey method; the command parameter is not used.
 */
using Zaldaren.Design.Localization.ViewModel;

namespace Zaldaren.Design.Localization.Commands;

public sealed class LocalizationSubmitSurveyCommand(LocalizationCsatSurveyViewModel viewModel) : LocalizationCsatSurveyCommand
{
    public override void Execute(object parameter) => viewModel.SubmitSurvey();
}
