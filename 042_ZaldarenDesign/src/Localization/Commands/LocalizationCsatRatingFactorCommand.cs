/*
 * Sets or clears one factor in the view model's RatingFactor from a (factor, isChecked) tuple; any
 * other parameter does nothing.
 */
using Zaldaren.Design.Localization.ViewModel;

namespace Zaldaren.Design.Localization.Commands;

public sealed class LocalizationCsatRatingFactorCommand(LocalizationCsatSurveyViewModel viewModel) : LocalizationCsatSurveyCommand
{
    public override void Execute(object parameter)
    {
        if (parameter is (LocalizationCsatRatingFactor ratingFactor, bool isChecked))
        {
            if (isChecked)
            {
                viewModel.RatingFactor |= ratingFactor;
            }
            else
            {
                // Clears only the given bits: with RatingFactor holding A|B, unchecking A gives
                // (A|B) & ~A, leaving B.
                viewModel.RatingFactor &= ~ratingFactor;
            }
        }
    }
}
