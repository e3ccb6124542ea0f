using Zaldaren.Bridgewater.Serialization.Json;
using Zaldaren.Bridgewater.Serialization.Json.Converters;
using Newtonsoft.Json;
using System;
using System.Xml.Serialization;

namespace Zaldaren.Bridgewater.Player.Objects.StageObjects
{
    /// <summary>
    /// Represents the dragrotation node embedded in an stage object
    /// </summary>
    [Serializable()]
    public sealed class bwDragRotationProperties : bwInfiniteLifetimeMarshalByRefObject
    {
        /// <summary>
        /// Fixed element name for rotation nodes; the loader matches on it.
        /// </summary>
        public const string XML_NODE_NAME = "dragrotation";		// Node name
        private float m_nStartValue = 0;					// startvalue attribute
        private float m_nEndValue = 0;						// endvalue attribute
        private float m_nIncrement = 0;						// increment attribute
        private bool m_bSnap = false;						// snap attribute
        private bool m_bLiveUpdating = false;				// liveupdating attribute
        /// <summary>
        /// Starts as an empty string, not null, so an unbound rotation writes an empty bindto
        /// attribute.
        /// </summary>
        private string m_strBindToVar = "";                 // bindto attribute

        private float m_nStartRotation = 0;                 // startrotation attribute
        private float m_nEndRotation = 0;                   // endrotation attribute
        private float m_nRotateXPos = 0;                    // rotatexpos attribute
        private float m_nRotateYPos = 0;                    // rotateypos attribute
        
        /// <summary>
        /// Default Constructor
        /// </summary>
        public bwDragRotationProperties() : base()
		{

        }

        /// <summary>
        /// The initial value of this adjustment
        /// </summary>
        [XmlIgnore()]
        [JsonProperty()]
        public float InitialValue { get; set; }

        /// <summary>
        /// The starting value of this adjustment
        /// </summary>
        [XmlAttribute("startvalue")]
		[JsonProperty(PropertyName = "startvalue")]
		public float StartValue
		{
			get { return m_nStartValue; }
			set { m_nStartValue = value; }
		}

        /// <summary>
        /// The end value of this adjustment
        /// </summary>
        [XmlAttribute("endvalue")]
        [JsonProperty(PropertyName = "endvalue")]
        public float EndValue
        {
            get { return m_nEndValue; }
            set { m_nEndValue = value; }
        }

        /// <summary>
        /// The start rotation of the screen to rotate around.
        /// </summary>
        [XmlAttribute("startrotation")]
        [JsonProperty(PropertyName = "startrotation")]
        [JsonNumericValueConverterOverride(NumericValueConverterBehavior.HighPrecision)]
        public float StartRotation
        {
            // The stored value keeps full precision; only reads are truncated, so setting then
            // getting may not return the exact value set.
            get { return NumericValueConverter.TruncateHighPrecisionValue(m_nStartRotation); }
            set { m_nStartRotation = value; }
        }

        /// <summary>
        /// The end rotation of the screen to rotate around.
        /// </summary>
        [XmlAttribute("endrotation")]
        [JsonProperty(PropertyName = "endrotation")]
        [JsonNumericValueConverterOverride(NumericValueConverterBehavior.HighPrecision)]
        public float EndRotation
        {
            get { return NumericValueConverter.TruncateHighPrecisionValue(m_nEndRotation); }
            set { m_nEndRotation = value; }
        }

        /// <summary>
        /// The X position of the point to rotate around.
        /// </summary>
        [XmlAttribute("rotatexpos")]
        [JsonNumericValueConverterOverride(NumericValueConverterBehavior.HighPrecision)]
        public float RotateXPos
        {
            get { return NumericValueConverter.TruncateHighPrecisionValue(m_nRotateXPos); }
            set { m_nRotateXPos = value; }
        }

        /// <summary>
        /// The Y position of the point to rotate around.
        /// </summary>
        [XmlAttribute("rotateypos")]
        [JsonNumericValueConverterOverride(NumericValueConverterBehavior.HighPrecision)]
        public float RotateYPos
        {
            get { return NumericValueConverter.TruncateHighPrecisionValue(m_nRotateYPos); }
            set { m_nRotateYPos = value; }
        }

        /// <summary>
        /// The increment of this adjustment
        /// </summary>
        [XmlAttribute("increment")]
        public float Increment
        {
            get { return m_nIncrement; }
            set { m_nIncrement = value; }
        }

        /// <summary>
        /// If each slide snaps to value
        /// </summary>
        [XmlAttribute("snap")]
        public bool Snap
        {
            get { return m_bSnap; }
            set { m_bSnap = value; }
        }

        /// <summary>
        /// If the value is live updating
        /// </summary>
        [XmlAttribute("liveupdating")]
        [JsonProperty(PropertyName = "liveupdating")]
        public bool LiveUpdating
		{
			get { return m_bLiveUpdating; }
			set { m_bLiveUpdating = value; }
		}

        /// <summary>
        /// Gets or Sets the variable name to bind this adjustment to.
        /// </summary>
        [XmlAttribute("bindto")]
        [JsonProperty(PropertyName = "bindto")]
        public string BindToVar
        {
            get { return m_strBindToVar; }
            set { m_strBindToVar = value; }
        }
    }
}
