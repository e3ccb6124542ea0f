using System.Globalization;

namespace ElbeLia.AI.Utils;

/// <summary>
/// Fills the tokens that prompts, tool descriptions and tool results carry for the assistant:
/// {language} becomes the language of the program's user interface (for example "English"), in
/// which the assistant writes what the user reads.
/// </summary>
internal sealed class TokenReplacer
{
    internal const string LanguageToken = "{language}";

    /// <summary>
    /// Null stays null; text without tokens comes back as it is.
    /// </summary>
    public string ReplaceTokens(string text)
    {
        if (string.IsNullOrEmpty(text) || !text.Contains(LanguageToken))
        {
            return text;
        }

        return text.Replace(LanguageToken, GetLanguageName(CultureInfo.CurrentUICulture));
    }

    private static string GetLanguageName(CultureInfo culture)
    {
        // A specific culture names its country too ("English (United States)"); the neutral one
        // names the language alone.
        var neutral = culture.IsNeutralCulture || culture.Parent == CultureInfo.InvariantCulture ? culture : culture.Parent;
        return neutral == CultureInfo.InvariantCulture ? "English" : neutral.EnglishName;
    }
}
