/*
 * One player frame string: its key, its description, whether its feature is available, and its
 * variable tokens.
 */
using System.Collections.Generic;

namespace Zaldaren.Player.PlayerStrings.StringData;

public interface IPlayerFrameStringData
{
    string Key { get; }
    string Description { get; }

    bool IsFeatureAvailable { get; }

    IEnumerable<string> VariableTokens { get; }
}
