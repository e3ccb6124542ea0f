using System.Xml.Serialization;

namespace Zaldaren.Translation;

/// <summary>
/// Formality settings for languages that support formal of informal language
/// </summary>
public enum Formality
{
    /// <summary>
    /// XmlEnum sets the text written to XML for each member. Renaming a member keeps saved files
    /// readable, but changing a letter does not.
    /// </summary>
    [XmlEnum("d")]
    Default = 0,
    [XmlEnum("m")]
    More = 1,
    [XmlEnum("l")]
    Less = 2,
    /// <summary>
    /// No formality asked for, as for the player strings.
    /// </summary>
    [XmlEnum("u")]
    Undefined = -1
}
