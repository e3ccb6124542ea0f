using System;
using System.Linq;
using Zaldaren.Translation;

namespace Zaldaren.Player;

public static class PlayerPublishSettingsExtensions
{
    /// <summary>
    /// Whether the language is one of those the publish puts out (same language name, in any
    /// letter case); false for a null language.
    /// </summary>
    public static bool HasExportedLanguage(this IPlayerPublishSettings settings, ILanguage language)
    {
        return language is not null && settings.Languages is { } languages &&
               languages.Any(item => item is not null && string.Equals(item.Name, language.Name, StringComparison.OrdinalIgnoreCase));
    }
}
