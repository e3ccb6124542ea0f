/*
 * Satisfaction rating from None (0) to VerySatisfied (5).
 */
namespace Zaldaren.Design.Localization.ViewModel
{
    public enum LocalizationCsatRating
    {
        None,
        VeryDissatisfied,
        Dissatisfied,
        Neutral,
        Satisfied,
        VerySatisfied
    }
}
