/*
 * Holds the embedded character sets for regular, bold and italic text, each as its own XML element
 * under embed_chars.
 */
namespace Zaldaren.Design.Publish.Player
{
    using System;
    using System.Xml.Serialization;

    [Serializable]
    [XmlRoot("embed_chars")]
    public sealed class PlayerFrameEmbedChars : IPlayerFrameEmbedChars
    {
        /// <summary>
        /// Any of the three elements may be absent from the XML, which leaves that property null.
        /// </summary>
        [XmlElement("regular")]
        public PlayerFrameChars Regular { get; set; }
        [XmlElement("bold")]
        public PlayerFrameChars Bold { get; set; }
        [XmlElement("italic")]
        public PlayerFrameChars Italic { get; set; }

        /// <summary>
        /// Interface setters accept only PlayerFrameChars; any other implementation is stored as
        /// null.
        /// </summary>
        IPlayerFrameChars IPlayerFrameEmbedChars.Bold { get { return this.Bold; } set { this.Bold = value as PlayerFrameChars; } }
        IPlayerFrameChars IPlayerFrameEmbedChars.Italic { get { return this.Italic; } set { this.Italic = value as PlayerFrameChars; } }
        IPlayerFrameChars IPlayerFrameEmbedChars.Regular { get { return this.Regular; } set { this.Regular = value as PlayerFrameChars; } }
    }
}
