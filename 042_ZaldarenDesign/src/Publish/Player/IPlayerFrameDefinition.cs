/*
 * Describes a player frame by name, file and folder, with its version, color schemes and groups,
 * languages, sounds, embedded characters, fonts, string definitions, windows and control options.
 * It also looks up player strings by value or by id.
 */
using Zaldaren.Design.UI.PlayerProperties;
using System.Collections.Generic;

namespace Zaldaren.Design.Publish.Player;

public interface IPlayerFrameDefinition
{
    string Name { get; set; }
    string Filename { get; set; }
    string Folder { get; set; }
    string Version { get; }
    IList<IPlayerFrameColorSchemeDefinition> Schemes { get; }
    List<PlayerColorGroupDef> ColorGroups { get; }
    IList<IPlayerLanguage> Languages { get; }
    List<IPlayerFrameSound> Sounds { get; }
    IPlayerFrameEmbedChars Chars { get; set; }
    IPlayerFrameFonts Fonts { get; set; }
    IList<IPlayerFrameStringDefinition> Strings { get; }
    /// <summary>
    /// Takes five positional bools in a different order from IPlayerData.Margins; swapped arguments
    /// still compile.
    /// </summary>
    IMargins GetMargins(bool slidebarvisible, bool linkleft, bool linkright, bool titleenabled, bool bottombarenabled);
    List<PlayerWindowDefinition> PlayerWindows { get; }
    string GetPlayerStringDescription(IPlayerString value);
    string GetPublishPlayerString(IPlayerString value);
    string GetPlayerStringNameById(string Id);
    IPlayerFrameStringDefinition FindStringDef(IPlayerString value);
    PlayerControlOptions PlayerControlOptions { get; }
}
