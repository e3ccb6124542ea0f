/*
 * Carries the source translation project, the accepted changes and the product version.
 */
namespace Zaldaren.ThreeSixty.Model;

public record ReviewTranslationChangesAppliedBody
{
    public string SourceTranslationProjectId { get; init; }

    public string[] AcceptedChanges;

    public string ProductVersion { get; init; }
}
