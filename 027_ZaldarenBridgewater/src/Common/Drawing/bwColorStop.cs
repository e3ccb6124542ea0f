/*
 * One stop of a gradient holds a 24-bit RGB value, an alpha percentage and a stop position, and
 * reads and writes the colour as "0x"-prefixed hex text under the rgb attribute. The constructors
 * set these either from the hex string or from a platform colour, and bwFill keeps a list of them.
 */
using Newtonsoft.Json;
using System;
using System.Globalization;
using System.Xml.Schema;
using Zaldaren.Drawing;

namespace Zaldaren.Bridgewater.Common.Drawing
{
    public sealed class bwColorStop : bwInfiniteLifetimeMarshalByRefObject
    {
        public const string XML_NODE_NAME = "color";

        private int m_nColor;
        private int m_nStop;
        /// <summary>
        /// Alpha is a percentage, 100 by default, not a 0–255 byte.
        /// </summary>
        private int m_nAlpha = 100;


        public bwColorStop()
            : base()
        {
        }

        public bwColorStop(string strColor, int nAlpha = 100, int nStop = 0)
            : base()
        {
            ColorString = strColor;
            Alpha = nAlpha;
            Stop = nStop;
        }

        public bwColorStop(System.Drawing.Color color)
            : this(color, 0)
        { }

        public bwColorStop(System.Drawing.Color color, int nStop)
            : base()
        {
            m_nColor = color.ToRgb();
            // Scales the 0–255 channel to 0–100; A=128 gives 50.2, which rounds to 50.
            m_nAlpha =  (int)Math.Round(((color.A / 255f) * 100));
            m_nStop = nStop;
        }

        [System.Xml.Serialization.XmlIgnore()]
        [JsonIgnore]
        public int ColorValue
        {
            get { return m_nColor; }
            set { m_nColor = value; }
        }

        [System.Xml.Serialization.XmlAttribute("rgb")]
        [JsonProperty(PropertyName = "rgb")]
        public string ColorString
        {
            get { return String.Format("0x{0:X6}", m_nColor); }
            // Drops the first two characters before parsing hex, so "0xFF8000" stores 16744448;
            // null or text shorter than two characters throws.
            set { m_nColor = Int32.Parse(value.Substring(2), NumberStyles.HexNumber); }
        }


        [System.Xml.Serialization.XmlAttribute("alpha")]
        public int Alpha
        {
            get { return m_nAlpha; }
            set { m_nAlpha = value; }
        }


        [System.Xml.Serialization.XmlAttribute("stop")]
        public int Stop
        {
            get { return m_nStop; }
            set { m_nStop = value; }
        }
    }
}
