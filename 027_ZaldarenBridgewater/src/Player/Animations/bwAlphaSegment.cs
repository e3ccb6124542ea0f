using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;
using Zaldaren.Bridgewater.Player.Objects;
using Newtonsoft.Json;

namespace Zaldaren.Bridgewater.Player.Animations
{
    /// <summary>
    /// Defines both the start and end alpha of the corresponding color
    /// </summary>
    [SuppressMessage("Microsoft.Usage", "CA2235:MarkAllNonSerializableFields")]
    public sealed class bwAlphaSegment : bwInfiniteLifetimeMarshalByRefObject
    {
        public const string XML_NODE_NAME = "segment";

        private bwTypedNumber m_start;
        private bwTypedNumber m_end;
        private bwTypedNumber m_ds;
        private bwTypedNumber m_de;

        /// <summary>
        /// Defaults to a fully opaque segment, 100 to 100, with deltas left at their bwTypedNumber
        /// defaults.
        /// </summary>
        public bwAlphaSegment()
            : base()
        {
            m_start = new bwTypedNumber("100", eValueType.str);
            m_end = new bwTypedNumber("100", eValueType.str);
            m_ds = new bwTypedNumber();
            m_de = new bwTypedNumber();
        }
        /// <summary>
        /// Floats are formatted with the invariant culture so a value like 0.5 is stored as "0.5"
        /// rather than "0,5" on comma-decimal systems. This constructor does not call base()
        /// explicitly, but the base constructor still runs.
        /// </summary>
        public bwAlphaSegment(float start, float end, float ds, float de)
        {
            m_start = new bwTypedNumber(start.ToString(System.Globalization.CultureInfo.InvariantCulture), eValueType.str);
            m_end = new bwTypedNumber(end.ToString(System.Globalization.CultureInfo.InvariantCulture), eValueType.str);
            m_ds = new bwTypedNumber(ds.ToString(System.Globalization.CultureInfo.InvariantCulture), eValueType.str);
            m_de = new bwTypedNumber(de.ToString(System.Globalization.CultureInfo.InvariantCulture), eValueType.str);
        }
        /// <summary>
        /// Each part keeps its own value type, so a value can be a plain number string or another
        /// eValueType.
        /// </summary>
        public bwAlphaSegment(string strStart, eValueType eTypeStart,
            string strEnd, eValueType eTypeEnd,
            string strDStart, eValueType eTypeDStart,
            string strDEnd, eValueType eTypeDEnd)
        {

            m_start = new bwTypedNumber(strStart, eTypeStart);
            m_end = new bwTypedNumber(strEnd, eTypeEnd);
            m_ds = new bwTypedNumber(strDStart, eTypeDStart);
            m_de = new bwTypedNumber(strDEnd, eTypeDEnd);
        }

        /// <summary>
        /// Start alpha, in the range [0, 100], where 0 is transparent and 100 is fully opaque.
        /// </summary>
        [XmlAttribute("start")]
        [JsonProperty(PropertyName = "start")]
        public string StartAlpha
        {
            get
            {
                return this.m_start.ToString();
            }
            set
            {
                // Updates the existing typed number in place. The original value type is kept, and
                // the constructor must have created m_start first.
                m_start.SetValue(value);
            }
        }

        /// <summary>
        /// Start delta alpha, units are percent .
        /// If positive, the alpha ascend (from StartAlpha to EndAlpha) during the animation is done by increments of that delta to the previous state.
        /// If negative, the alpha descend during the animation is done by decrement of that delta from the previous state.
        /// If 0, the time t interval when the animation reach the next state (as a percentage of the total animation duration) is computed and:
        /// - if t is in range [0, 0.5[, then it will ascend (current alpha is less than the animation segment EndAlpha at that point in the animation).
        /// - if t is in range [0.5, 1], then it will descend.
        /// </summary>
        [XmlAttribute("dstart")]
        [JsonProperty(PropertyName = "dstart")]
        public string DStartAlpha
        {
            get
            {
                return this.m_ds.ToString();
            }
            set
            {
                // Delta in percent points; a positive delta of 10 steps 0, 10, 20 toward EndAlpha.
                // Zero picks its direction from the time split at 0.5.
                m_ds.SetValue(value);
            }
        }

        /// <summary>
        /// End alpha, in the range [0, 100], where 0 is transparent and 100 is fully opaque.
        /// </summary>
        [XmlAttribute("end")]
        [JsonProperty(PropertyName = "end")]
        public string EndAlpha
        {
            get
            {
                return this.m_end.ToString();
            }
            set
            {
                // Same in-place update as StartAlpha; values are meant to lie in [0, 100] but
                // nothing here enforces that.
                m_end.SetValue(value);
            }
        }

        /// <summary>
        /// End delta alpha, units are percent .
        /// If positive, the alpha ascend (from StartAlpha to EndAlpha) during the animation is done by increments of that delta to the previous state.
        /// If negative, the alpha descend during the animation is done by decrement of that delta from the previous state.
        /// If 0, the time t interval when the animation reach the next state (as a percentage of the total animation duration) is computed and:
        /// - if t is in range [0, 0.5[, then it will ascend (current alpha is less than the animation segment EndAlpha at that point in the animation).
        /// - if t is in range [0.5, 1], then it will descend.
        /// </summary>
        [XmlAttribute("dend")]
        [JsonProperty(PropertyName = "dend")]
        public string DEndAlpha
        {
            get
            {
                return this.m_de.ToString();
            }
            set
            {
                m_de.SetValue(value);
            }
        }
    }
}
