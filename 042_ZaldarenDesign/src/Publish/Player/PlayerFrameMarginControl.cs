/*
 * Binds one <control> entry of a frame margin: its type, name and group strings, an on/off flag,
 * and an add element carrying extra margins.
 */
using System.Xml.Serialization;

namespace Zaldaren.Design.Publish.Player
{
    [XmlRoot("control")]
    [System.Serializable]
    public sealed class PlayerFrameMarginControl
    {
        [XmlAttribute("type")]
        public string Type 
        { 
            get; 
            set;
        }
        [XmlAttribute("name")]
        public string Name 
        { 
            get; 
            set;
        }
        [XmlAttribute("group")]
        public string Group 
        { 
            get; 
            set;
        }
        /// <summary>
        /// The flag is read from the attribute named value, not enabled.
        /// </summary>
        [XmlAttribute("value")]
        public bool Enabled 
        { 
            get; 
            set;
        }
        [XmlElement("add")]
        public PlayerFrameMarginAdd Add 
        { 
            get; 
            set;
        }
    }
}
