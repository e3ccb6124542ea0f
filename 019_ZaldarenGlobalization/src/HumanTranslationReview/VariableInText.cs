/*
 * An alias paired with a path; being a record, it compares by value.
 */
namespace Zaldaren.Globalization.HumanTranslationReview
{
    public record VariableInText(string Alias, string Path);
}
