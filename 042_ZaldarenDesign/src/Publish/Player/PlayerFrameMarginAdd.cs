/*
 * Holds four integer margins read from the marginleft, marginright, margintop and marginbottom
 * attributes of a control's add element; an absent attribute leaves its value at 0.
 */
using System.Xml.Serialization;

namespace Zaldaren.Design.Publish.Player
{
    [System.Serializable]
    public sealed class PlayerFrameMarginAdd
    {
        [XmlAttribute("marginleft")]
        public int Left 
        { 
            get; 
            set;
        }
        [XmlAttribute("marginright")]
        public int Right 
        { 
            get; 
            set;
        }
        [XmlAttribute("margintop")]
        public int Top 
        { 
            get; 
            set;
        }
        [XmlAttribute("marginbottom")]
        public int Bottom 
        { 
            get; 
            set;
        }
    }
}
