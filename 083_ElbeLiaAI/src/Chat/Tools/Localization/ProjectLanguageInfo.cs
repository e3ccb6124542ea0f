/*
 * Records that turn an ILanguage into a plain name and a display native name for tool responses. A
 * null project language maps to null, and a target language with no update count gets zero changed
 * items.
 */
using Zaldaren.Globalization;
using Zaldaren.Translation;

namespace ElbeLia.AI.Chat.Tools.Localization;

internal sealed record ProjectLanguageInfo(string Name, string DisplayNativeName)
{
    public static ProjectLanguageInfo? From(ILanguage? language) => language is null ? null : new ProjectLanguageInfo(language.Name, language.DisplayNativeName);
}

internal sealed record TargetLanguageInfo(string Name, string DisplayNativeName, int ChangedTextItems, int ChangedMediaItems)
{
    public static TargetLanguageInfo From(ILanguage language, TranslationUpdateCount? updateCount) =>
        new(language.Name, language.DisplayNativeName, updateCount?.TextItems ?? 0, updateCount?.MediaItems ?? 0);
}
