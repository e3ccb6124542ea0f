/*
 * Holds one string definition keyed by id, with bold, italic, regular and unifieduppercase flags
 * read from XML attributes; absent flags stay false.
 */
using System.Xml.Serialization;

namespace Zaldaren.Design.Publish.Player
{
    [System.Serializable]
    public sealed class PlayerFrameStringDefinition : IPlayerFrameStringDefinition
    {
        [XmlAttribute("id")]
        public string Id 
        { 
            get; 
            set;
        }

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
        [XmlAttribute("unifieduppercase")]
        public bool UnifiedUppercase 
        { 
            get; 
            set;
        }
    }
}
