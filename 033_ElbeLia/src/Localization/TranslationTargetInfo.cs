/*
 * Pairs one target language with the formality requested for it.
 */
namespace ElbeLia.Localization;

using Zaldaren.Translation;

public record TranslationTargetInfo
{
    public ILanguage Language { get; set; } = null!;
    public Formality Formality { get; set; }
}
