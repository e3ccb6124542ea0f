/*
 * Lists character styles; only the first two have custom XML names.
 */
using System.Xml.Serialization;

namespace Zaldaren.ThreeSixty.Model
{
    public enum CharacterType
    {
        [XmlEnum("illustrated")]
        Illustrated,

        [XmlEnum("photo")]
        Photographic,

        Unknown,
        SpeechBubble
    }
}
