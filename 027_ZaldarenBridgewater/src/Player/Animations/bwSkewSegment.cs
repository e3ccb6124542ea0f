using System;
using System.Xml.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Zaldaren.Bridgewater.Player.Objects;
using System.Globalization;

namespace Zaldaren.Bridgewater.Player.Animations
{
    /// <summary>
    /// Serializable skewing segment implementation for animation segments.
    /// Provides skew capability in x and y dimensions with speed-based transforms.
    /// Includes segment stretching factors for controlling skew intensity.
    /// </summary>
    public sealed class bwSkewSegment : bwInfiniteLifetimeMarshalByRefObject
    {
        /// <summary>XML element name for skew segment serialization.</summary>
        public const string XML_NODE_NAME = "segment";

        /// <summary>Starting x-coordinate skew angle value.</summary>
        private bwTypedNumber m_startX;
        /// <summary>Starting y-coordinate skew angle value.</summary>
        private bwTypedNumber m_startY;
        /// <summary>Ending x-coordinate skew angle value.</summary>
        private bwTypedNumber m_endX;
        /// <summary>Ending y-coordinate skew angle value.</summary>
        private bwTypedNumber m_endY;
        /// <summary>Differential speed for x-coordinate skew at the start point.</summary>
        private bwTypedNumber m_dStartX;
        /// <summary>Differential speed for y-coordinate skew at the start point.</summary>
        private bwTypedNumber m_dStartY;
        /// <summary>Differential speed for x-coordinate skew at the end point.</summary>
        private bwTypedNumber m_dEndX;
        /// <summary>Differential speed for y-coordinate skew at the end point.</summary>
        private bwTypedNumber m_dEndY;
        /// <summary>X-coordinate stretching factor for starting skew point.</summary>
        private bwTypedNumber m_startStretchX;
        /// <summary>Y-coordinate stretching factor for starting skew point.</summary>
        private bwTypedNumber m_startStretchY;
        /// <summary>X-coordinate stretching factor for ending skew point.</summary>
        private bwTypedNumber m_endStretchX;
        /// <summary>Y-coordinate stretching factor for ending skew point.</summary>
        private bwTypedNumber m_endStretchY;

        /// <summary>
        /// Default constructor.
        /// </summary>
        public bwSkewSegment()
        {
            // The skew angles and speeds start as default bwTypedNumber values, while all four
            // stretch factors start at "100".
            this.m_startX = new bwTypedNumber();
            this.m_startY = new bwTypedNumber();
            this.m_endX = new bwTypedNumber();
            this.m_endY = new bwTypedNumber();
            this.m_dStartX = new bwTypedNumber();
            this.m_dStartY = new bwTypedNumber();
            this.m_dEndX = new bwTypedNumber();
            this.m_dEndY = new bwTypedNumber();
            // The stretch factors use "100" as their neutral value, matching the default of 100f
            // in the numeric constructor and "100" in the string constructor.
            this.m_startStretchX = new bwTypedNumber("100", eValueType.str);
            this.m_startStretchY = new bwTypedNumber("100", eValueType.str);
            this.m_endStretchX = new bwTypedNumber("100", eValueType.str);
            this.m_endStretchY = new bwTypedNumber("100", eValueType.str);
        }

        /// <summary>
        /// Initializes segment with numeric skew values.
        /// </summary>
        /// <param name="startX">The starting x skew value.</param>
        /// <param name="startY">The starting y skew value.</param>
        /// <param name="dsx">The x-coordinate differential speed at start value.</param>
        /// <param name="dsy">The y-coordinate differential speed at start value.</param>
        /// <param name="endX">The ending x skew value.</param>
        /// <param name="endY">The ending y skew value.</param>
        /// <param name="dex">The x-coordinate differential speed at end value.</param>
        /// <param name="dey">The y-coordinate differential speed at end value.</param>
        /// <param name="startStretchX">The x-coordinate stretching factor for starting skew point.</param>
        /// <param name="startStretchY">The y-coordinate stretching factor for starting skew point.</param>
        /// <param name="endStretchX">The x-coordinate stretching factor for ending skew point.</param>
        /// <param name="endStretchY">The y-coordinate stretching factor for ending skew point.</param>
        public bwSkewSegment(float startX, float startY,
                              float dsx, float dsy,
                              float endX, float endY,
                              float dex, float dey,
                              float startStretchX = 100f,
                              float startStretchY = 100f,
                              float endStretchX = 100f,
                              float endStretchY = 100f)
        {
            // Values go through the invariant culture so a float such as 12.5f is stored as "12.5"
            // regardless of the current culture.
            this.m_startX = new bwTypedNumber(startX.ToString(System.Globalization.CultureInfo.InvariantCulture), eValueType.str);
            this.m_startY = new bwTypedNumber(startY.ToString(System.Globalization.CultureInfo.InvariantCulture), eValueType.str);
            // dsx and dsy fill the start speeds and dex and dey fill the end speeds; the numeric
            // parameter order puts each speed before its end value.
            this.m_dStartX = new bwTypedNumber(dsx.ToString(System.Globalization.CultureInfo.InvariantCulture), eValueType.str);
            this.m_dStartY = new bwTypedNumber(dsy.ToString(System.Globalization.CultureInfo.InvariantCulture), eValueType.str);
            this.m_endX = new bwTypedNumber(endX.ToString(System.Globalization.CultureInfo.InvariantCulture), eValueType.str);
            this.m_endY = new bwTypedNumber(endY.ToString(System.Globalization.CultureInfo.InvariantCulture), eValueType.str);
            this.m_dEndX = new bwTypedNumber(dex.ToString(System.Globalization.CultureInfo.InvariantCulture), eValueType.str);
            this.m_dEndY = new bwTypedNumber(dey.ToString(System.Globalization.CultureInfo.InvariantCulture), eValueType.str);
            this.m_startStretchX = new bwTypedNumber(startStretchX.ToString(System.Globalization.CultureInfo.InvariantCulture), eValueType.str);
            this.m_startStretchY = new bwTypedNumber(startStretchY.ToString(System.Globalization.CultureInfo.InvariantCulture), eValueType.str);
            this.m_endStretchX = new bwTypedNumber(endStretchX.ToString(System.Globalization.CultureInfo.InvariantCulture), eValueType.str);
            this.m_endStretchY = new bwTypedNumber(endStretchY.ToString(System.Globalization.CultureInfo.InvariantCulture), eValueType.str);
        }

        /// <summary>
        /// Initializes segment with string skew values and type specifications.
        /// </summary>
        /// <param name="strStartX">The starting x skew value as a string.</param>
        /// <param name="eTypeStartX">The value type: string or integer.</param>
        /// <param name="strStartY">The starting y skew value as a string.</param>
        /// <param name="eTypeStartY">The value type: string or integer.</param>
        /// <param name="strEndX">The ending x skew value as a string.</param>
        /// <param name="eTypeEndX">The value type: string or integer.</param>
        /// <param name="strEndY">The ending y skew value as a string.</param>
        /// <param name="eTypeEndY">The value type: string or integer.</param>
        /// <param name="strDStartX">The x-coordinate differential speed at start value as a string.</param>
        /// <param name="eTypeDStartX">The value type: string or integer.</param>
        /// <param name="strDStartY">The y-coordinate differential speed at start value as a string.</param>
        /// <param name="eTypeDStartY">The value type: string or integer.</param>
        /// <param name="strDEndX">The x-coordinate differential speed at end value as a string.</param>
        /// <param name="eTypeDEndX">The value type: string or integer.</param>
        /// <param name="strDEndY">The y-coordinate differential speed at end value as a string.</param>
        /// <param name="eTypeDEndY">The value type: string or integer.</param>
        /// <param name="strStartStretchX">The x-coordinate stretching factor for starting skew point as a string.</param>
        /// <param name="eTypeStartStretchX">The value type: string or integer.</param>
        /// <param name="strStartStretchY">The y-coordinate stretching factor for starting skew point as a string.</param>
        /// <param name="eTypeStartStretchY">The value type: string or integer.</param>
        /// <param name="strEndStretchX">The x-coordinate stretching factor for ending skew point as a string.</param>
        /// <param name="eTypeEndStretchX">The value type: string or integer.</param>
        /// <param name="strEndStretchY">The y-coordinate stretching factor for ending skew point as a string.</param>
        /// <param name="eTypeEndStretchY">The value type: string or integer.</param>
        public bwSkewSegment(
                              string strStartX, eValueType eTypeStartX,
                              string strStartY, eValueType eTypeStartY,
                              string strEndX, eValueType eTypeEndX,
                              string strEndY, eValueType eTypeEndY,
                              string strDStartX, eValueType eTypeDStartX,
                              string strDStartY, eValueType eTypeDStartY,
                              string strDEndX, eValueType eTypeDEndX,
                              string strDEndY, eValueType eTypeDEndY,
                              string strStartStretchX = "100", eValueType eTypeStartStretchX = eValueType.str,
                              string strStartStretchY = "100", eValueType eTypeStartStretchY = eValueType.str,
                              string strEndStretchX = "100", eValueType eTypeEndStretchX = eValueType.str,
                              string strEndStretchY = "100", eValueType eTypeEndStretchY = eValueType.str)
        {
            // Unlike the numeric constructor, the string form takes start values, then end values,
            // then start speeds, then end speeds; the two overloads have different argument
            // orders.
            this.m_startX = new bwTypedNumber(strStartX, eTypeStartX);
            this.m_startY = new bwTypedNumber(strStartY, eTypeStartY);
            this.m_endX = new bwTypedNumber(strEndX, eTypeEndX);
            this.m_endY = new bwTypedNumber(strEndY, eTypeEndY);
            this.m_dStartX = new bwTypedNumber(strDStartX, eTypeDStartX);
            this.m_dStartY = new bwTypedNumber(strDStartY, eTypeDStartY);
            this.m_dEndX = new bwTypedNumber(strDEndX, eTypeDEndX);
            this.m_dEndY = new bwTypedNumber(strDEndY, eTypeDEndY);
            // The stretch strings default to "100" with the string value type, the same neutral
            // value the other constructors use.
            this.m_startStretchX = new bwTypedNumber(strStartStretchX, eTypeStartStretchX);
            this.m_startStretchY = new bwTypedNumber(strStartStretchY, eTypeStartStretchY);
            this.m_endStretchX = new bwTypedNumber(strEndStretchX, eTypeEndStretchX);
            this.m_endStretchY = new bwTypedNumber(strEndStretchY, eTypeEndStretchY);
        }

        /// <summary>
        /// Gets or sets the starting x-coordinate skew angle as a string.
        /// </summary>
        /// <value>The starting x skew value as a string.</value>
        [XmlAttribute("startx")]
        public string StartX
        {
            // These properties carry only XmlAttribute, so JSON uses Newtonsoft's default names
            // here ("StartX" and so on), not the lowercase XML names.
            get
            {
                return m_startX.ToString();
            }
            set
            {
                m_startX.SetValue(value);
            }
        }

        /// <summary>
        /// Gets or sets the starting y-coordinate skew angle as a string.
        /// </summary>
        /// <value>The starting y skew value as a string.</value>
        [XmlAttribute("starty")]
        public string StartY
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
        /// <value>The x-coordinate differential speed at start value as a string.</value>
        [XmlAttribute("dstartx")]
        public string DStartX
        {
            // The XML name is "dstartx", while bwScaleSegment names the same kind of value "dsx",
            // so the two segment types do not share attribute names.
            get
            {
                return m_dStartX.ToString();
            }
            set
            {
                m_dStartX.SetValue(value);
            }
        }

        /// <summary>
        /// Gets or sets the starting y-coordinate differential speed as a string.
        /// </summary>
        /// <value>The y-coordinate differential speed at start value as a string.</value>
        [XmlAttribute("dstarty")]
        public string DStartY
        {
            get
            {
                return m_dStartY.ToString();
            }
            set
            {
                m_dStartY.SetValue(value);
            }
        }

        /// <summary>
        /// Gets or sets the starting x-coordinate stretch factor as a string.
        /// </summary>
        /// <value>The x-coordinate stretching factor for starting skew point as a string.</value>
        [XmlAttribute("startstretchx")]
        public string StartStretchX
        {
            get
            {
                return m_startStretchX.ToString();
            }
            // Every setter writes into an existing typed number, so it relies on every constructor
            // having created all twelve fields.
            set
            {
                m_startStretchX.SetValue(value);
            }
        }

        /// <summary>
        /// Gets or sets the starting y-coordinate stretch factor as a string.
        /// </summary>
        /// <value>The y-coordinate stretching factor for starting skew point as a string.</value>
        [XmlAttribute("startstretchy")]
        public string StartStretchY
        {
            get
            {
                return m_startStretchY.ToString();
            }
            set
            {
                m_startStretchY.SetValue(value);
            }
        }

        /// <summary>
        /// Gets or sets the ending x-coordinate skew angle as a string.
        /// </summary>
        /// <value>The ending x skew value as a string.</value>
        [XmlAttribute("endx")]
        public string EndX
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
        /// Gets or sets the ending y-coordinate skew angle as a string.
        /// </summary>
        /// <value>The ending y skew value as a string.</value>
        [XmlAttribute("endy")]
        public string EndY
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
        /// Gets or sets the ending x-coordinate differential speed as a string.
        /// </summary>
        /// <value>The x-coordinate differential speed at end value as a string.</value>
        [XmlAttribute("dendx")]
        public string DEndX
        {
            get
            {
                return m_dEndX.ToString();
            }
            set
            {
                m_dEndX.SetValue(value);
            }
        }

        /// <summary>
        /// Gets or sets the ending y-coordinate differential speed as a string.
        /// </summary>
        /// <value>The y-coordinate differential speed at end value as a string.</value>
        [XmlAttribute("dendy")]
        public string DEndY
        {
            get
            {
                return m_dEndY.ToString();
            }
            set
            {
                m_dEndY.SetValue(value);
            }
        }

        /// <summary>
        /// Gets or sets the ending x-coordinate stretch factor as a string.
        /// </summary>
        /// <value>The x-coordinate stretching factor for ending skew point as a string.</value>
        [XmlAttribute("endstretchx")]
        public string EndStretchX
        {
            get
            {
                return m_endStretchX.ToString();
            }
            set
            {
                m_endStretchX.SetValue(value);
            }
        }

        /// <summary>
        /// Gets or sets the ending y-coordinate stretch factor as a string.
        /// </summary>
        /// <value>The y-coordinate stretching factor for ending skew point as a string.</value>
        [XmlAttribute("endstretchy")]
        public string EndStretchY
        {
            get
            {
                return m_endStretchY.ToString();
            }
            set
            {
                m_endStretchY.SetValue(value);
            }
        }
    }
}
