/*
 * Binds a <margin> element: four integer margins from the marginleft, marginright, margintop and
 * marginbottom attributes, plus a list of margin controls.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Zaldaren.Design.Publish.Player
{
    [XmlRoot("margin")]
    [System.Serializable]
    public sealed class PlayerFrameMargin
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
        /// <summary>
        /// Read from a &lt;controls&gt; wrapper whose &lt;control&gt; children each become a
        /// PlayerFrameMarginControl.
        /// </summary>
        [XmlArray("controls"), XmlArrayItem(typeof(PlayerFrameMarginControl), ElementName = "control")]
        public List<PlayerFrameMarginControl> Controls
        { 
            get; 
            set;
        }
    }
}
