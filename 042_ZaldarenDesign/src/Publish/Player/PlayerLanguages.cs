/*
 * A list of player languages that loads each member's strings from the same folder, in list order.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Zaldaren.Design.Publish.Player;

[Serializable]
public sealed class PlayerLanguages : List<PlayerLanguage>
{
    internal void LoadFromFolder(string folder)
    {
        foreach (var language in this)
        {
            language.LoadFromFolder(folder);
        }
    }
}
