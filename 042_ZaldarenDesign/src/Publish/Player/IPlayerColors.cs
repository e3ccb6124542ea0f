/*
 * Builds player color schemes through an internal fluent chain, and describes the schemes, color
 * groups and colors a player uses. A chain opens a group, then a color, sets its fill and values,
 * and ends with Build. IPlayerColorSchemes loads schemes from files and lists them.
 */
using System.Collections.Generic;
using Zaldaren.Attributes;
using Zaldaren.Design.Localization.Properties;
using Zaldaren.Design.UI.PlayerProperties;
using Zaldaren.Player;
using System.Drawing;

namespace Zaldaren.Design.Publish.Player;

internal interface IColorSchemeBuilder
{
    PlayerColorScheme Build();

    IPlayerColorSchemeGroupBuilder Group(string name);

    IPlayerColorSchemeGroupBuilder LegacyGroup(string name);
}

internal interface IPlayerColorSchemeGroupBuilder : IColorSchemeBuilder
{
    IPlayerColorSchemeGroupColorBuilder Color(string name);
    
    IPlayerColorSchemeGroupColorBuilder LegacyColor(string name);

}

/// <summary>
/// Each builder extends the one above it, so from a color the chain can open the next Color or
/// Group, or call Build directly. For example: Group(a).Color(b).Rgb(r, g, b).Color(c).Rgb(r, g,
/// b).Build().
/// </summary>
internal interface IPlayerColorSchemeGroupColorBuilder : IPlayerColorSchemeGroupBuilder
{
    
    IPlayerColorSchemeGroupColorBuilder Fill(int rotation, string type = null);
    
    IPlayerColorSchemeGroupColorBuilder Value(PlayerColorSchemeColorFillStop colorFillStop,int? alpha = null);
    
    IPlayerColorSchemeGroupColorBuilder Value(Color color,int? alpha = null);
    
    /// <summary>
    /// Omitted alpha and stop arrive as 100 and 0, whereas Value leaves alpha null when it is
    /// omitted.
    /// </summary>
    IPlayerColorSchemeGroupColorBuilder Rgb(string rgb,int alpha= 100, int stop=0);
    IPlayerColorSchemeGroupColorBuilder Rgb(byte r, byte g, byte b,int alpha= 100, int stop=0);
    
}

public interface IPlayerColorSchemes
{
    string DefaultExt { get; }
    string Folder { get; }
    IPlayerColorScheme LoadFromFile(string fileName);
    IList<IPlayerColorScheme> Items { get; }
}

public interface IPlayerColorGroupDef
{
    string Name { get; set; }
    string Description { get; }
    string ResourceName { get; set; }
    IList<IPlayerColorDef> Colors { get; }
    IColorMenuColorGroup Group { get; set; }
}

public interface IPlayerColorDef
{
    string Name { get; set; }
    string ResourceName { get; set; }
    string Description { get; }
}
