/*
 * Holds one set of characters, read from and written to a chars XML attribute.
 */
namespace Zaldaren.Design.Publish.Player
{
    using System;
    using System.Xml.Serialization;

    [Serializable]
    public sealed class PlayerFrameChars : IPlayerFrameChars
    {
        [XmlAttribute("chars")]
        public string Chars { get; set; }
    }
}
