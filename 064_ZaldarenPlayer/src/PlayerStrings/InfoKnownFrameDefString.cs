/*
 * Extension and helper methods that look up a player frame string in PlayerStringDataRegistry,
 * either by enum value or by id, and answer questions about it. They return its description, say
 * whether it declares variable tokens, and check whether a given text contains every declared
 * token. StringToEnum maps an enum member name to its localized description and leaves any other
 * text as it is.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace Zaldaren.Player.PlayerStrings;

public static class InfoKnownFrameDefString
{
    /// <summary>
    ///     This is the same regular expression as the Player side to make sure variables are not found.
    /// </summary>
    public const string VarRefRegex = @"(\%[^% ]*?\%)";

    public static string GetDescription(this KnownFrameDefString knownFrameDefString)
    {
        var playerFrameString = PlayerStringDataRegistry.GetPlayerFrameString(knownFrameDefString);

        return playerFrameString == null
            ? throw new ArgumentOutOfRangeException(nameof(knownFrameDefString), knownFrameDefString, null)
            : playerFrameString.Description;
    }

    public static bool SupportsVariables(string knownFrameDefStringId)
    {
        var playerFrameString = PlayerStringDataRegistry.GetPlayerFrameString(knownFrameDefStringId);

        return playerFrameString != null && playerFrameString.VariableTokens.Any();
    }

    public static bool ContainsExpectedVariableTokens(string knownFrameDefStringId, string stringValue,
        out IEnumerable<string> expectedTokens)
    {
        var playerFrameString = PlayerStringDataRegistry.GetPlayerFrameString(knownFrameDefStringId);

        if (playerFrameString != null)
        {
            expectedTokens = playerFrameString.VariableTokens;

            var matches = Regex.Matches(stringValue, VarRefRegex, RegexOptions.CultureInvariant);

            // Every expected token must equal some whole match, compared ordinally. An empty token
            // list gives true, and extra tokens in the text are ignored.
            return expectedTokens.All(expectedToken => matches.Cast<Match>().Any(match =>
                match.Value.Equals(expectedToken, StringComparison.Ordinal)));
        }

        // An unknown id does not count as a failure: the result is true, with no expected tokens.
        expectedTokens = Enumerable.Empty<string>();
        return true;
    }

    public static string StringToEnum(string value)
    {
        // backwards compatibility.... 
        string v = value;
        // TryParse also accepts numeric strings such as "3". The name check rejects those, so only
        // a real member name, ignoring case and outer whitespace, is replaced.
        if (Enum.TryParse(value, true, out KnownFrameDefString defString) &&
            Enum.GetNames(typeof(KnownFrameDefString)).Contains(value.Trim(), StringComparer.OrdinalIgnoreCase))
        {
            v = defString.GetLocalizedDescription();
        }

        return v;
    }
}
