#nullable enable

using Zaldaren.Design.Ai.Avatars;
using Zaldaren.Translation;

namespace ElbeLia.Ai.Avatars;

/// <summary>
/// Finds the media an AI avatar holds for the language the project displays.
/// </summary>
internal static class AiAvatarAudioLanguageMediaResolver
{
    /// <summary>
    /// The media recorded for the display language when it has audio of its own. Null when no
    /// display language is given, for the primary language (its media is the avatar media itself,
    /// never a translated entry) and for a language with no media or no audio.
    /// </summary>
    public static IAiAvatarLanguageMedia? GetLanguageMediaAvailableForDisplayLanguage(IAiAvatarMedia avatarMedia, ILanguage? displayLanguage)
    {
        if (avatarMedia is null || displayLanguage is null)
        {
            return null;
        }

        return avatarMedia.TranslatedLanguageMedia.TryGetValue(displayLanguage.Name, out var languageMedia) && languageMedia?.Audio is not null
            ? languageMedia
            : null;
    }
}
