/*
 * Forwards execution to the view model's LearnMore method and ignores the command parameter.
 */
using Zaldaren.Design.Localization.ViewModel;

namespace Zaldaren.Design.Localization.Commands;

public sealed class LocalizationCsatLearnMoreCommand(LocalizationCsatSurveyViewModel viewModel) : LocalizationCsatSurveyCommand
{
    public override void Execute(object parameter) => viewModel.LearnMore();
}
