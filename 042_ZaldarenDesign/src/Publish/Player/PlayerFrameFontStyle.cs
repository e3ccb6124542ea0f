/*
 * Holds three independent bold, italic and regular flags read from XML attributes of the same
 * names; an absent attribute leaves its flag false.
 */
using System.Xml.Serialization;

namespace Zaldaren.Design.Publish.Player
{
    [System.Serializable]
    public sealed class PlayerFrameFontStyle : IPlayerFrameFontStyle
    {
        [XmlAttribute("bold")]
        public bool Bold 
        { 
            get; 
            set;
        }
        [XmlAttribute("italic")]
        public bool Italic 
        { 
            get; 
            set;
        }
        [XmlAttribute("regular")]
        public bool Regular 
        { 
            get; 
            set;
        }
    }
}
