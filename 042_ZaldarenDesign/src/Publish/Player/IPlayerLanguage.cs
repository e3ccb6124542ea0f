/*
 * A set of player languages filled from a folder, where each language has its file name, code and
 * strings.
 */
using Zaldaren.Attributes;
using Zaldaren.Design.UI.PlayerTemplate;
using Zaldaren.Globalization;
using Zaldaren.Player;
using Zaldaren.Translation;
using System.Collections.Generic;

namespace Zaldaren.Design.Publish.Player;

public interface IPlayerLanguages
{
    void LoadFromFolder(string folder);
    List<IPlayerLanguage> Languages { get; }
}

public interface IPlayerLanguage
{
    string Filename { get; set; }
    string Code { get; set; }
    IPlayerStrings Strings { get; }
}
