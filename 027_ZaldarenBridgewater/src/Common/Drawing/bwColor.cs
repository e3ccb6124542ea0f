/*
 * A named colour that wraps one fill, serialised as a "color" element with a name attribute and a
 * nested fill element. The static helper turns a platform colour into the same "0x" plus six hex
 * digit text that colour stops use.
 */
using System;
using XmlException = System.Xml.XmlException;
using System.Globalization;

namespace Zaldaren.Bridgewater.Common.Drawing
{
    public sealed class bwColor : bwInfiniteLifetimeMarshalByRefObject
    {
        public const string XML_NODE_NAME = "color";

        private bwFill m_oFill;
        private string m_strName = "";


        public bwColor()
            : base()
        {
            
        }

        public bwColor(string strName, bwFill oFill)
            : base()
        {
            m_strName = strName;
            m_oFill = oFill;
        }

        /// <summary>
        /// Packs R, G and B into one 24-bit number and ignores alpha; for example R=255, G=128, B=0
        /// gives 0xFF8000. Invariant culture keeps the output the same in any locale.
        /// </summary>
        public static string ColorStringFromColor(System.Drawing.Color color)
        {
            return String.Format(
                CultureInfo.InvariantCulture, "0x{0:X6}", 
                color.B + (color.G << 8) + (color.R << 16));
        }

        [System.Xml.Serialization.XmlAttribute("name")]
        public string Name
        {
            get { return m_strName; }
            set { m_strName = value; }
        }
		
        [System.Xml.Serialization.XmlElement("fill")]
        public Zaldaren.Bridgewater.Common.Drawing.bwFill Fill
        {
            get { return m_oFill; }
            set { m_oFill = value; }
        }

        public override string ToString()
        {
            // A null Fill prints as nothing after the colon.
            return String.Format("{0}: {1}", this.Name, this.Fill);
        }
    }
}
