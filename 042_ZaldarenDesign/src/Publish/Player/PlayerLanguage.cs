/*
 * Describes one player language by its code and strings file name, and loads its strings from a
 * folder when asked.
 */
using System;
using System.IO;
using System.Xml.Serialization;

namespace Zaldaren.Design.Publish.Player;

[Serializable]
[XmlRoot("lang")]
public sealed class PlayerLanguage : IPlayerLanguage
{
    [XmlAttribute("code")]
    public string Code { get; set; }

    [XmlAttribute("file")]
    public string Filename { get; set; }

    [XmlIgnore]
    public PlayerStrings Strings { get; private set; }

    /// <summary>
    /// Strings stays null until this runs; Filename is resolved relative to the given folder.
    /// </summary>
    internal void LoadFromFolder(string folder)
    {
        var filename = Path.Combine(folder, Filename);
        Strings = PlayerStrings.LoadFromFile(filename);
    }

    IPlayerStrings IPlayerLanguage.Strings => Strings;
}
