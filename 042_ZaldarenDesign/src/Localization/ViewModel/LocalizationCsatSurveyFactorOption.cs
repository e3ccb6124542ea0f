/*
 * Pairs a rating factor with the label shown for it.
 */
namespace Zaldaren.Design.Localization.ViewModel;

public sealed record LocalizationCsatSurveyFactorOption
{
    public LocalizationCsatRatingFactor Factor { get; set; }

    public string Label { get; set; }
}
