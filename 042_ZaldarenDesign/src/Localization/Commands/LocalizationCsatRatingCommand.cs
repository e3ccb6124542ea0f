/*
 * Stores the parameter as the view model's Rating; a null or non-LocalizationCsatRating parameter
 * makes the unboxing cast throw.
 */
using Zaldaren.Design.Localization.ViewModel;

namespace Zaldaren.Design.Localization.Commands;

public sealed class LocalizationCsatRatingCommand(LocalizationCsatSurveyViewModel viewModel) : LocalizationCsatSurveyCommand
{
    public override void Execute(object parameter) => viewModel.Rating = (LocalizationCsatRating)parameter;
}
