/*
 * A fill made of an ordered list of colour stops plus a type and a rotation, serialised with the
 * stops inside a "colors" wrapper. The colour constructors seed one stop at position 0, and
 * AddColorStop appends more in call order without sorting by position.
 */
using System.Xml.Serialization;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Zaldaren.Bridgewater.Common.Drawing
{
    public sealed class bwFill : bwInfiniteLifetimeMarshalByRefObject
    {
        private eFillType m_eType;
        private List<bwColorStop> m_lColorStops;
        /// <summary>
        /// Rotation is 90 in every constructor unless a value is passed.
        /// </summary>
        private int m_nRotation = 90;


        public bwFill()
            : base()
        {
            // Every constructor chains here, so the stop list starts empty, not null, until
            // FillItems is assigned.
            m_lColorStops = new List<bwColorStop>();
        }

        public bwFill(string strColor, int nAlpha = 100, int nRotation = 90, eFillType eType = eFillType.linear)
            : this()
        {
            var oStop = new bwColorStop(strColor, nAlpha)
            {
                Stop = 0
            };

            m_lColorStops.Add(oStop);
            m_nRotation = nRotation;
            m_eType = eType;
        }

        public bwFill(System.Drawing.Color color, int nRotation = 90, eFillType eType = eFillType.linear)
            : this()
        {
            var oStop = new bwColorStop(color)
            {
                Stop = 0
            };

            m_lColorStops.Add(oStop);
            m_nRotation = nRotation;
            m_eType = eType;
        }

        /// <summary>
        /// Returns the new stop so callers can adjust it after adding it.
        /// </summary>
        public bwColorStop AddColorStop(string strColor, int nAlpha, int nStop)
        {
            var colorStop = new bwColorStop(strColor, nAlpha, nStop);
            m_lColorStops.Add(colorStop);
            return colorStop;
        }

        public bwColorStop AddColorStop(System.Drawing.Color clrColor, int nStop)
        {
            var colorStop = new bwColorStop(clrColor, nStop);
            m_lColorStops.Add(colorStop);
            return colorStop;
        }

        [XmlAttribute("type")]
        public eFillType Type
        {
            get { return m_eType; }
            set { m_eType = value; }
        }

        [XmlAttribute("rotation")]
        public int Rotation
        {
            get { return m_nRotation; }
            set { m_nRotation = value; }
        }

        /// <summary>
        /// Serialisers look for ShouldSerialize plus the property name, so colors is left out when
        /// the list is null or empty.
        /// </summary>
        public bool ShouldSerializeFillItems()
        {
            return m_lColorStops != null && m_lColorStops.Count > 0;
        }

        [XmlArray("colors")]
        [XmlArrayItem(typeof(bwColorStop), ElementName = "color")]
        [JsonProperty(PropertyName = "colors")]
        public List<bwColorStop> FillItems
        {
            get { return m_lColorStops; }
            set { m_lColorStops = value; }
        }

        public override string ToString()
        {
            // Lists the stop colours in order, for example "0xFF0000, 0x0000FF"; a null FillItems
            // throws here.
            return string.Join(", ", FillItems.Select(x => x.ColorString));
        }
    }
}
