/*
 * Pairs a text-to-speech language code with its name; From copies both from AiTtsLanguage.
 */
using Zaldaren.ThreeSixty.Model.AI;

namespace ElbeLia.AI.Chat.Tools.AiAudio;

internal sealed record TtsLanguageInfo(
    string Code,
    string Name)
{
    public static TtsLanguageInfo From(AiTtsLanguage language) => new(language.LanguageCode, language.Name);
}
