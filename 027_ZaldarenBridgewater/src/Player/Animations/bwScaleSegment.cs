using System;
using System.Xml.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Zaldaren.Bridgewater.Player.Objects;
using System.Globalization;

namespace Zaldaren.Bridgewater.Player.Animations
{
    /// <summary>
    /// Serializable scaling segment implementation for animation segments.
    /// Provides scale capability in x and y dimensions with speed-based transforms.
    /// Includes relative scaling and differential speed values.
    /// </summary>
    public sealed class bwScaleSegment : bwInfiniteLifetimeMarshalByRefObject
    {
        /// <summary>XML element name for scale segment serialization.</summary>
        public const string XML_NODE_NAME = "segment";

        /// <summary>Starting x-coordinate scale value.</summary>
        private bwTypedNumber m_startX;
        /// <summary>Starting y-coordinate scale value.</summary>
        private bwTypedNumber m_startY;
        /// <summary>Ending x-coordinate scale value.</summary>
        private bwTypedNumber m_endX;
        /// <summary>Ending y-coordinate scale value.</summary>
        private bwTypedNumber m_endY;
        /// <summary>Differential speed for x-coordinate scale.</summary>
        private bwTypedNumber m_dsx;
        /// <summary>Differential speed for y-coordinate scale.</summary>
        private bwTypedNumber m_dsy;
        /// <summary>Differential target speed for x-coordinate scale.</summary>
        private bwTypedNumber m_dex;
        /// <summary>Differential target speed for y-coordinate scale.</summary>
        private bwTypedNumber m_dey;
        /// <summary>Flag indicating if the starting scale is relative to initial values.</summary>
        private bool m_bStartRelative;
        /// <summary>Flag indicating if the ending scale is relative to initial values.</summary>
        private bool m_bEndRelative;

        /// <summary>
        /// Default constructor.
        /// </summary>
        public bwScaleSegment()
        {
            // The default start scale and start speed are "100" while the end values and end
            // speeds are left as default bwTypedNumber instances, so a segment built here starts
            // at 100 on both axes.
            this.m_startX = new bwTypedNumber("100", eValueType.str);
            this.m_startY = new bwTypedNumber("100", eValueType.str);
            // The end values are still created as objects so the property getters and setters can
            // call ToString and SetValue without a null check.
            this.m_endX = new bwTypedNumber();
            this.m_endY = new bwTypedNumber();
            this.m_dsx = new bwTypedNumber("100", eValueType.str);
            this.m_dsy = new bwTypedNumber("100", eValueType.str);
            this.m_dex = new bwTypedNumber();
            this.m_dey = new bwTypedNumber();
        }

        /// <summary>
        /// Initializes segment with numeric scale values.
        /// </summary>
        /// <param name="startX">The starting x scale value.</param>
        /// <param name="startY">The starting y scale value.</param>
        /// <param name="dsx">The x-coordinate differential speed value.</param>
        /// <param name="dsy">The y-coordinate differential speed value.</param>
        /// <param name="endX">The ending x scale value.</param>
        /// <param name="endY">The ending y scale value.</param>
        /// <param name="dex">The x-coordinate differential target speed value.</param>
        /// <param name="dey">The y-coordinate differential target speed value.</param>
        /// <param name="bStartRelative">Indicates if the starting scale is relative.</param>
        /// <param name="bEndRelative">Indicates if the ending scale is relative.</param>
        public bwScaleSegment(float startX, float startY,
                              float dsx, float dsy,
                              float endX, float endY,
                              float dex, float dey,
                              bool bStartRelative = false,
                              bool bEndRelative = false)
        {
            // Floats go through the invariant culture so the stored text uses a dot as the decimal
            // separator whatever the thread culture is; 1.5f is stored as "1.5", never "1,5".
            this.m_startX = new bwTypedNumber(startX.ToString(CultureInfo.InvariantCulture), eValueType.str);
            this.m_startY = new bwTypedNumber(startY.ToString(CultureInfo.InvariantCulture), eValueType.str);
            // The constructor assigns in start, speed, end, target-speed order, but the parameter
            // list is (startX, startY, dsx, dsy, endX, endY, dex, dey), so callers must pass the
            // speeds before the end values.
            this.m_dsx = new bwTypedNumber(dsx.ToString(CultureInfo.InvariantCulture), eValueType.str);
            this.m_dsy = new bwTypedNumber(dsy.ToString(CultureInfo.InvariantCulture), eValueType.str);
            this.m_endX = new bwTypedNumber(endX.ToString(CultureInfo.InvariantCulture), eValueType.str);
            this.m_endY = new bwTypedNumber(endY.ToString(CultureInfo.InvariantCulture), eValueType.str);
            this.m_dex = new bwTypedNumber(dex.ToString(CultureInfo.InvariantCulture), eValueType.str);
            this.m_dey = new bwTypedNumber(dey.ToString(CultureInfo.InvariantCulture), eValueType.str);
            m_bStartRelative = bStartRelative;
            m_bEndRelative = bEndRelative;
        }

        /// <summary>
        /// Initializes segment with string scale values and type specifications.
        /// </summary>
        /// <param name="strStartX">The starting x scale value as a string.</param>
        /// <param name="eTypeSX">The value type: string or integer.</param>
        /// <param name="strStartY">The starting y scale value as a string.</param>
        /// <param name="eTypeSY">The value type: string or integer.</param>
        /// <param name="strDSX">The x-coordinate differential speed value as a string.</param>
        /// <param name="eTypeDSX">The value type: string or integer.</param>
        /// <param name="strDSY">The y-coordinate differential speed value as a string.</param>
        /// <param name="eTypeDSY">The value type: string or integer.</param>
        /// <param name="strEndX">The ending x scale value as a string.</param>
        /// <param name="eTypeEX">The value type: string or integer.</param>
        /// <param name="strEndY">The ending y scale value as a string.</param>
        /// <param name="eTypeEY">The value type: string or integer.</param>
        /// <param name="strDEX">The x-coordinate differential target speed value as a string.</param>
        /// <param name="eTypeDEX">The value type: string or integer.</param>
        /// <param name="strDEY">The y-coordinate differential target speed value as a string.</param>
        /// <param name="eTypeDEY">The value type: string or integer.</param>
        /// <param name="bStartRelative">Indicates if the starting scale is relative.</param>
        /// <param name="bEndRelative">Indicates if the ending scale is relative.</param>
        public bwScaleSegment(string strStartX, eValueType eTypeSX, string strStartY, eValueType eTypeSY, string strDSX, eValueType eTypeDSX, string strDSY, eValueType eTypeDSY, string strEndX, eValueType eTypeEX, string strEndY, eValueType eTypeEY, string strDEX, eValueType eTypeDEX, string strDEY, eValueType eTypeDEY, bool bStartRelative = false, bool bEndRelative = false)
        {
            // Each string is paired with the value type passed beside it, and both go to
            // bwTypedNumber unchanged; no parsing or checking happens here.
            this.m_startX = new bwTypedNumber(strStartX, eTypeSX);
            this.m_startY = new bwTypedNumber(strStartY, eTypeSY);
            this.m_dsx = new bwTypedNumber(strDSX, eTypeDSX);
            this.m_dsy = new bwTypedNumber(strDSY, eTypeDSY);
            this.m_endX = new bwTypedNumber(strEndX, eTypeEX);
            this.m_endY = new bwTypedNumber(strEndY, eTypeEY);
            this.m_dex = new bwTypedNumber(strDEX, eTypeDEX);
            this.m_dey = new bwTypedNumber(strDEY, eTypeDEY);
            this.m_bStartRelative = bStartRelative;
            this.m_bEndRelative = bEndRelative;
        }

        /// <summary>
        /// Gets or sets the starting x-coordinate scale value as a string.
        /// </summary>
        /// <value>The starting x scale value as a string.</value>
        [XmlAttribute("startx"), JsonProperty(PropertyName = "startx")]
        public string StartXScale
        {
            // The XML and JSON attribute is "startx"; renaming it would stop existing documents
            // from loading this value.
            get
            {
                return m_startX.ToString();
            }
            // The setter writes into the existing typed number through SetValue instead of
            // replacing it, so it relies on a constructor having created m_startX first.
            set
            {
                m_startX.SetValue(value);
            }
        }

        /// <summary>
        /// Gets or sets the starting y-coordinate scale value as a string.
        /// </summary>
        /// <value>The starting y scale value as a string.</value>
        [XmlAttribute("starty"), JsonProperty(PropertyName = "starty")]
        public string StartYScale
        {
            get
            {
                return m_startY.ToString();
            }
            set
            {
                m_startY.SetValue(value);
            }
        }

        /// <summary>
        /// Gets or sets the starting x-coordinate differential speed as a string.
        /// </summary>
        /// <value>The x-coordinate differential speed value as a string.</value>
        [XmlAttribute("dsx"), JsonProperty(PropertyName = "dsx")]
        public string StartDX
        {
            get
            {
                return m_dsx.ToString();
            }
            // "dsx" is read and written through the same m_dsx object that the numeric constructor
            // fills from its third parameter.
            set
            {
                m_dsx.SetValue(value);
            }
        }

        /// <summary>
        /// Gets or sets the starting y-coordinate differential speed as a string.
        /// </summary>
        /// <value>The y-coordinate differential speed value as a string.</value>
        [XmlAttribute("dsy"), JsonProperty(PropertyName = "dsy")]
        public string StartDY
        {
            get
            {
                return m_dsy.ToString();
            }
            set
            {
                m_dsy.SetValue(value);
            }
        }

        /// <summary>
        /// Gets or sets the ending x-coordinate scale value as a string.
        /// </summary>
        /// <value>The ending x scale value as a string.</value>
        [XmlAttribute("endx"), JsonProperty(PropertyName = "endx")]
        public string EndXScale
        {
            get
            {
                return m_endX.ToString();
            }
            set
            {
                m_endX.SetValue(value);
            }
        }

        /// <summary>
        /// Gets or sets the ending y-coordinate scale value as a string.
        /// </summary>
        /// <value>The ending y scale value as a string.</value>
        [XmlAttribute("endy"), JsonProperty(PropertyName = "endy")]
        public string EndYScale
        {
            get
            {
                return m_endY.ToString();
            }
            set
            {
                m_endY.SetValue(value);
            }
        }

        /// <summary>
        /// Gets or sets the ending x-coordinate differential target speed as a string.
        /// </summary>
        /// <value>The x-coordinate differential target speed value as a string.</value>
        [XmlAttribute("dex"), JsonProperty(PropertyName = "dex")]
        public string EndDX
        {
            get
            {
                return m_dex.ToString();
            }
            // "dex" and "dey" hold the end speeds, which the default constructor leaves as default
            // bwTypedNumber values rather than "100".
            set
            {
                m_dex.SetValue(value);
            }
        }

        /// <summary>
        /// Gets or sets the ending y-coordinate differential target speed as a string.
        /// </summary>
        /// <value>The y-coordinate differential target speed value as a string.</value>
        [XmlAttribute("dey"), JsonProperty(PropertyName = "dey")]
        public string EndDY
        {
            get
            {
                return m_dey.ToString();
            }
            set
            {
                m_dey.SetValue(value);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the starting scale is relative to initial values.
        /// </summary>
        /// <value>True if starting scale is relative, false otherwise.</value>
        [XmlAttribute("startrelative"), JsonProperty(PropertyName = "startrelative")]
        public bool StartRelative
        {
            get
            {
                return m_bStartRelative;
            }
            // The relative flags are plain bools, so both start as false unless a constructor or
            // the serializer sets them.
            set
            {
                m_bStartRelative = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the ending scale is relative to initial values.
        /// </summary>
        /// <value>True if ending scale is relative, false otherwise.</value>
        [XmlAttribute("endrelative"), JsonProperty(PropertyName = "endrelative")]
        public bool EndRelative
        {
            get
            {
                return m_bEndRelative;
            }
            set
            {
                m_bEndRelative = value;
            }
        }
    }
}
