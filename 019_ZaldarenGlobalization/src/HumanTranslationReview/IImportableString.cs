/*
 * Exposes the text value a review request produced during import.
 */
namespace Zaldaren.Globalization.HumanTranslationReview
{
    public interface IImportableString
    {
        string ImportedValue { get; }
    }
}
