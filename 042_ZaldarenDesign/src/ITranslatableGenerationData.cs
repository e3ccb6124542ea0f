using Zaldaren.Translation;

namespace Zaldaren.Design;
/// <summary>
/// Defines the properties required for translatable data used in generation processes, including text and localization
/// information.
/// </summary>
public interface ITranslatableGenerationData : IClosedCaptionedGenerationData
{
    /// <summary>
    /// Gets the script for this language
    /// </summary>
    string Text { get; set; }
    /// <summary>
    /// Checksum of the source script, kept beside Text so a change in the source text can be
    /// detected.
    /// </summary>
    string SourceChecksum { get; set; }
    ILocalizedString LocalizedText { get; }
    /// <summary>
    /// Returns the script text for the given language rather than the current Text.
    /// </summary>
    string GetScriptForLanguage(ILanguage language);
}
