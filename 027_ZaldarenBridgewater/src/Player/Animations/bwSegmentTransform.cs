using System.Xml.Serialization;
using Newtonsoft.Json;
using Zaldaren.Bridgewater.Player.Objects;


namespace Zaldaren.Bridgewater.Player.Animations
{
    /// <summary>
    /// Base class for segment-level transforms in animation.
    /// Provides common transform properties including position, speed-based transforms, and maximum speed multiplier.
    /// These transforms are used by rotation, scale, and skew segment transforms.
    /// </summary>
    public class bwSegmentTransform : bwInfiniteLifetimeMarshalByRefObject
    {
        /// <summary>X-coordinate position for transform operations.</summary>
        protected bwTypedNumber m_XPos;
        /// <summary>Y-coordinate position for transform operations.</summary>
        protected bwTypedNumber m_YPos;
        /// <summary>X-coordinate differential speed for transform animations.</summary>
        protected bwTypedNumber m_DX;
        /// <summary>Y-coordinate differential speed for transform animations.</summary>
        protected bwTypedNumber m_DY;
        /// <summary>X-coordinate maximum speed multiplier based on keyframes.</summary>
        protected bwTypedNumber m_MDX;
        /// <summary>Y-coordinate maximum speed multiplier based on keyframes.</summary>
        protected bwTypedNumber m_MDY;

        /// <summary>Default constructor.</summary>
        public bwSegmentTransform()
        {
        }

        /// <summary>
        /// Initializes transform with both x and y values.
        /// </summary>
        /// <param name="x">The x-coordinate position value.</param>
        /// <param name="y">The y-coordinate position value.</param>
        /// <param name="dx">The x-coordinate differential speed value.</param>
        /// <param name="dy">The y-coordinate differential speed value.</param>
        /// <param name="mdx">The x-coordinate speed multiplier based on keyframes.</param>
        /// <param name="mdy">The y-coordinate speed multiplier based on keyframes.</param>
        public bwSegmentTransform(float x, float y, float dx = 0f, float dy = 0f, float mdx = 1f, float mdy = 1f)
        {
            // The invariant culture keeps the decimal point as "." in the stored text, so values
            // read the same on any machine culture.
            this.m_XPos = new bwTypedNumber(x.ToString(System.Globalization.CultureInfo.InvariantCulture), eValueType.str);
            this.m_YPos = new bwTypedNumber(y.ToString(System.Globalization.CultureInfo.InvariantCulture), eValueType.str);
            this.m_DX = new bwTypedNumber(dx.ToString(System.Globalization.CultureInfo.InvariantCulture), eValueType.str);
            this.m_DY = new bwTypedNumber(dy.ToString(System.Globalization.CultureInfo.InvariantCulture), eValueType.str);
            // The multipliers default to 1f here and to "1" in the string constructor, which
            // matches the value ShouldSerializemdx treats as omissible.
            this.m_MDX = new bwTypedNumber(mdx.ToString(System.Globalization.CultureInfo.InvariantCulture), eValueType.str);
            this.m_MDY = new bwTypedNumber(mdy.ToString(System.Globalization.CultureInfo.InvariantCulture), eValueType.str);
        }

        /// <summary>
        /// Initializes transform with string values and type specifications.
        /// </summary>
        /// <param name="strXPos">The x-coordinate position value as a string.</param>
        /// <param name="typeX">The value type: string or integer.</param>
        /// <param name="strYPos">The y-coordinate position value as a string.</param>
        /// <param name="typeY">The value type: string or integer.</param>
        /// <param name="strDX">The x-coordinate differential speed value as a string.</param>
        /// <param name="typeDX">The value type: string or integer.</param>
        /// <param name="strDY">The y-coordinate differential speed value as a string.</param>
        /// <param name="typeDY">The value type: string or integer.</param>
        /// <param name="strMDX">The x-coordinate speed multiplier based on keyframes as a string.</param>
        /// <param name="typeMDX">The value type: string or integer.</param>
        /// <param name="strMDY">The y-coordinate speed multiplier based on keyframes as a string.</param>
        /// <param name="typeMDY">The value type: string or integer.</param>
        public bwSegmentTransform(string strXPos, eValueType typeX, string strYPos, eValueType typeY, string strDX, eValueType typeDX, string strDY, eValueType typeDY, string strMDX = "1", eValueType typeMDX = eValueType.str, string strMDY = "1", eValueType typeMDY = eValueType.str)
        {
            // The string constructor passes text and type straight through, so a null string here
            // is stored as whatever bwTypedNumber makes of it.
            this.m_XPos = new bwTypedNumber(strXPos, typeX);
            this.m_YPos = new bwTypedNumber(strYPos, typeY);
            this.m_DX = new bwTypedNumber(strDX, typeDX);
            this.m_DY = new bwTypedNumber(strDY, typeDY);
            this.m_MDX = new bwTypedNumber(strMDX, typeMDX);
            this.m_MDY = new bwTypedNumber(strMDY, typeMDY);
        }

        /// <summary>
        /// Determines whether the x-coordinate property should be serialized to XML.
        /// </summary>
        /// <returns>True if x-coordinate should be serialized; false otherwise.</returns>
        public bool ShouldSerializex()
        {
            // The serializer calls a ShouldSerialize method only for a property with the same
            // name, which here is the lowercase "x"; renaming either one silently turns the check
            // off.
            return m_XPos != null;
        }

        /// <summary>
        /// Determines whether the y-coordinate property should be serialized to XML.
        /// </summary>
        /// <returns>True if y-coordinate should be serialized; false otherwise.</returns>
        public bool ShouldSerializey()
        {
            return m_YPos != null;
        }

        /// <summary>
        /// Determines whether the x-speed property should be serialized to XML.
        /// </summary>
        /// <returns>True if x-speed should be serialized; false otherwise.</returns>
        public bool ShouldSerializedx()
        {
            return m_DX != null;
        }

        /// <summary>
        /// Determines whether the y-speed property should be serialized to XML.
        /// </summary>
        /// <returns>True if y-speed should be serialized; false otherwise.</returns>
        public bool ShouldSerializedy()
        {
            return m_DY != null;
        }

        /// <summary>
        /// Determines whether the x-max-speed property should be serialized to XML.
        /// </summary>
        /// <returns>True if x-max-speed should be serialized; false otherwise.</returns>
        public bool ShouldSerializemdx()
        {
            // The attribute is left out when the multiplier is exactly "1", so output stays
            // minimal; a value written as "1.0" is not equal to "1" and is still emitted.
            return m_MDX != null && m_MDX.ToString() != "1";
        }

        /// <summary>
        /// Determines whether the y-max-speed property should be serialized to XML.
        /// </summary>
        /// <returns>True if y-max-speed should be serialized; false otherwise.</returns>
        public bool ShouldSerializemdy()
        {
            return m_MDY != null && m_MDY.ToString() != "1";
        }

        /// <summary>
        /// Gets or sets the x-coordinate position value as a string.
        /// </summary>
        /// <value>The x-coordinate position value as a string.</value>
        [XmlAttribute("x")]
        public string x
        {
            get
            {
                // The default constructor leaves every field null, so reading x, y, dx, dy, mdx or
                // mdy before a value is set throws, unlike the ShouldSerialize checks.
                return m_XPos.ToString();
            }
            set
            {
                // SetValue needs an existing object, so one is created from the value when the
                // field is still null, as it is after the default constructor.
                if (m_XPos == null)
                    m_XPos = new bwTypedNumber(value, eValueType.str);
                m_XPos.SetValue(value);
            }
        }

        /// <summary>
        /// Gets or sets the y-coordinate position value as a string.
        /// </summary>
        /// <value>The y-coordinate position value as a string.</value>
        [XmlAttribute("y")]
        public string y
        {
            get
            {
                return m_YPos.ToString();
            }
            set
            {
                if (m_YPos == null)
                    m_YPos = new bwTypedNumber(value, eValueType.str);
                m_YPos.SetValue(value);
            }
        }

        /// <summary>
        /// Gets or sets the x-coordinate differential speed as a string.
        /// </summary>
        /// <value>The x-coordinate differential speed value as a string.</value>
        [XmlAttribute("dx")]
        public string dx
        {
            get
            {
                return m_DX.ToString();
            }
            set
            {
                if (m_DX == null)
                    m_DX = new bwTypedNumber(value, eValueType.str);
                m_DX.SetValue(value);
            }
        }

        /// <summary>
        /// Gets or sets the y-coordinate differential speed as a string.
        /// </summary>
        /// <value>The y-coordinate differential speed value as a string.</value>
        [XmlAttribute("dy")]
        public string dy
        {
            get
            {
                return m_DY.ToString();
            }
            set
            {
                if (m_DY == null)
                    m_DY = new bwTypedNumber(value, eValueType.str);
                m_DY.SetValue(value);
            }
        }

        /// <summary>
        /// Gets or sets the x-coordinate maximum speed multiplier as a string.
        /// </summary>
        /// <value>The x-coordinate maximum speed multiplier value as a string.</value>
        [XmlAttribute("mdx")]
        public string mdx
        {
            get
            {
                return m_MDX.ToString();
            }
            set
            {
                if (m_MDX == null)
                    m_MDX = new bwTypedNumber(value, eValueType.str);
                m_MDX.SetValue(value);
            }
        }

        /// <summary>
        /// Gets or sets the y-coordinate maximum speed multiplier as a string.
        /// </summary>
        /// <value>The y-coordinate maximum speed multiplier value as a string.</value>
        [XmlAttribute("mdy")]
        public string mdy
        {
            get
            {
                return m_MDY.ToString();
            }
            set
            {
                if (m_MDY == null)
                    m_MDY = new bwTypedNumber(value, eValueType.str);
                m_MDY.SetValue(value);
            }
        }
    }
}
