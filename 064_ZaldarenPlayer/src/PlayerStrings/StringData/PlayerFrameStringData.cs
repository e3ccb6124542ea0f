using System.Collections.Generic;

#nullable enable
namespace Zaldaren.Player.PlayerStrings.StringData;

/// <summary>
/// Holds generated player string key/description pairs.
/// </summary>
internal static class PlayerFrameStringData
{
    /// <summary>
    /// Generate a player frame string data entry.
    /// </summary>
    /// <param name="key"></param>
    /// <param name="description"></param>
    /// <returns></returns>
    public static IPlayerFrameStringData Generate(KnownFrameDefString key, string description)
    {
        // The key is stored as the enum member name. The registry relies on this to parse it back
        // into an array index.
        return new DefaultPlayerFrameStringData
        {
            Key = key.ToString(),
            Description = description,
        };
    }

    /// <summary>
    /// The plain entry returned by Generate, with no tokens and always available.
    /// </summary>
    private sealed class DefaultPlayerFrameStringData : IPlayerFrameStringData
    {
        public string Key { get; set; } = string.Empty;

        public string Description { get; set; } = string.Empty;

        /// <summary>
        /// Always true for every plain entry.
        /// </summary>
        public bool IsFeatureAvailable
        {
            get => true;
        }

        public IEnumerable<string> VariableTokens
        {
            // Empty for every plain entry, because only this type's defaults are used here.
            get => [];
        }
    }
}
