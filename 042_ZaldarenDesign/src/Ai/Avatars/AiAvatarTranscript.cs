/*
 * Builds a short display name from avatar media's spoken text, preferring the display language's
 * transcript and otherwise asking the localized transcript with the primary text; blank results
 * give null.
 */
using System;
using Zaldaren.Text;
using Zaldaren.Translation;

namespace Zaldaren.Design.Ai.Avatars;

internal static class AiAvatarTranscript
{
    internal const int DisplayNameMaxLength = 50;

    internal static string GetTranscriptDisplayName(IAiAvatarMedia media, ILanguages languages = null)
    {
        var languageMedia = media?.GetLanguageMedia(languages?.DisplayLanguage, languages);
        var languageTranscript = GetTranscript(languageMedia);
        var primaryTranscript = GetTranscript(media);
        var fallback = !string.IsNullOrWhiteSpace(languageTranscript)
            ? languageTranscript.Trim()
            : media?.LocalizedTranscript[languages, primaryTranscript]?.Trim();

        return string.IsNullOrWhiteSpace(fallback)
            ? null
            : fallback.Fit(DisplayNameMaxLength, true);
    }

    /// <summary>
    /// The audio's own transcript wins and the settings Text is the fallback; null media or audio
    /// yields null.
    /// </summary>
    internal static string GetTranscript(IAiAvatarLanguageMedia media)
    {
        var audio = media?.Audio;
        return audio?.Transcript ?? audio?.AiAvatarAudioSettings?.Text;
    }
}
