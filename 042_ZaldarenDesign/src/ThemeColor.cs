/*
 * Represents a fill color that is either a reference to a named theme color slot or a fixed RGB
 * color, plus an ordered list of transform elements applied on top of it. A short state field
 * records which of the two bases is valid. ToColor looks the base up through IThemeColors only in
 * the theme state, then runs every element over it in list order and clamps the result. The same
 * state, type, color and element list go through four round trips: DrawingML XElements,
 * IXmlSerializable XML, ISerializable data and history snapshots. Every element is built by one
 * lazily created factory, and struct copies made after the element list exists share that list
 * object.
 */
using Zaldaren.Bridgewater;
using Zaldaren.Design.Drawing;
using Zaldaren.Drawing.Theme;
using Zaldaren.Enums;
using Zaldaren.History;
using Zaldaren.Model;
using Zaldaren.Model.Text;
using Zaldaren.Package;
using Zaldaren.Runtime.Serialization;
using DocumentFormat.OpenXml;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.Serialization;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Schema;
using System.Xml.Serialization;
using XName = System.Xml.Linq.XName;

namespace Zaldaren.Design
{
    /// <summary>
    /// A theme color with transformations based on it's base color
    /// </summary>
    [Serializable]
    public struct ThemeColor : IXmlSerializable, IHistoryData, ISerializable, IAssignData, IXElementCreator
    {
        /// <summary>
        /// XML local names of the DrawingML color transform elements, passed to the element factory
        /// by CreateElement and CreateElementWithValue.
        /// </summary>
        public static class LocalNames
        {
            public const string Alpha = "alpha";
            public const string AlphaModulation = "alphaMod";
            public const string AlphaOffset = "alphaOff";
            public const string Blue = "blue";
            public const string BlueModulation = "blueMod";
            public const string BlueOffset = "blueOff";
            public const string Complement = "comp";
            public const string Gamma = "gamma";
            public const string Graduation = "grad";
            public const string Gray = "gray";
            public const string Green = "green";
            public const string GreenModulation = "greenMod";
            public const string GreenOffset = "greenOff";
            public const string Hue = "hue";
            public const string HueModulation = "hueMod";
            public const string HueOffset = "hueOff";
            public const string Inverse = "inv";
            public const string InverseGamma = "invGamma";
            public const string Luminance = "lum";
            public const string LuminanceEffect = "lumEff";
            public const string LuminanceModulation = "lumMod";
            public const string LuminanceOffset = "lumOff";
            public const string Red = "red";
            public const string RedModulation = "redMod";
            public const string RedOffset = "redOff";
            public const string Saturation = "sat";
            public const string SaturationModulation = "satMod";
            public const string SaturationOffset = "satOff";
            public const string Shade = "shade";
            public const string Tint = "tint";
        }

        /// <summary>
        /// Keys for the SerializationInfo entries written by GetObjectData and read by
        /// SetObjectData; State is also the attribute name used by WriteXml and ReadXml.
        /// </summary>
        private static class SerializationConstants
        {
            public const string State = "state";
            public const string ThemeColorType = "themecolortype";
            public const string Color = "color";
            public const string Elements = "elements";
            public const string Model = "model";
        }

        /// <summary>
        /// Element names for the two possible color bases and the attribute that carries each one's
        /// value: the slot name for schemeClr and the RGB value for srgbClr.
        /// </summary>
        public static class XElementConstants
        {
            public const string SchemeColor = "schemeClr";
            public const string SrgbColor = "srgbClr";

            public const string Value = "val";
        }

        /// <summary>
        /// Values of the state field: 0 means no base color, 1 means ThemeColorType names the base
        /// and Color is ignored, 2 means Color is the base; a default struct is therefore in the
        /// not-defined state.
        /// </summary>
        static readonly short NotDefinedValue = 0;
        static readonly short StateThemeColorValid = 1;
        static readonly short StateColorValid = 2;

        /// <summary>
        /// Default value, in the not-defined state with no elements, so IsEmpty is true for it.
        /// </summary>
        public static readonly ThemeColor Empty = new ThemeColor();

        private short state; // defaults to zero;
        private ThemeColorType themeColorType; // defaults to zero;
        Color color; // this is so we get Color.Empty by default;

        private short State
        {
            readonly get { return state; }
            set { state = value; }
        }
        /// <summary>
        /// Gets the theme color type this structure represents; otherwise, <see cref="Zaldaren.Enums.ThemeColorType.None" />.
        /// </summary>
        public ThemeColorType ThemeColorType
        {
            readonly get { return themeColorType; }
            private set { themeColorType = value; }
        }

        /// <summary>
        /// Gets the color this structure represents; otherwise, <see cref="Color.Empty" />.
        /// </summary>
        public Color Color
        {
            readonly get { return color; }
            private set { color = value; }
        }

        /// <summary>
        /// Gets the alpha value of the Drawing.Color structure as an integer.
        /// </summary>
        public int A
        {
            get
            {
                // Multiplies the values of all alpha elements in 1/100000 units, starting from
                // 100000 (fully opaque). Two alpha elements of 50000 give 100000 × 0.5 × 0.5 =
                // 25000, no elements give 100000, and the int cast truncates any fraction.
                float alpha = 100000f;

                if (elements != null)
                {
                    alpha = elements.OfType<IAlpha>().Aggregate(alpha, (current, alphaElement) => current * (alphaElement.Value / 100000f));
                }

                return (int)alpha;
            }
        }

        /// <summary>
        /// Transform elements applied in list order; null until first needed, and Equals treats a
        /// null list and an empty list as different.
        /// </summary>
        List<IThemeColorElement> elements;

        public List<IThemeColorElement> Elements
        {
            // Creates the list on first access; because the getter writes the field, the new list
            // is kept only when it is called on the stored struct, not on a temporary copy.
            get { return elements ?? (elements = new List<IThemeColorElement>()); }
        }

        public bool HasElements { get { return elements != null && elements.Count > 0; } }
        public void AddElement(IThemeColorElement element)
        {
            Elements.Add(element);
        }

        public void AddElement(string localName)
        {
            AddElement(CreateElement(localName));
        }

        public void AddElementWithValue(string localName, int value)
        {
            AddElement((IThemeColorElement)CreateElementWithValue(localName, value));
        }

        /// <summary>
        /// Graduation 0 means no graduation and adds nothing; 1 through 10 add one graduation
        /// element; anything above 10 throws.
        /// </summary>
        public void AddGraduation(byte graduation)
        {
            if (graduation > 10)
            {
                throw new ArgumentOutOfRangeException(nameof(graduation), $"Graduation must be between 0 and {10}");
            }

            if (graduation == 0)
            {
                return;
            }

            AddElement((IThemeColorElement)CreateElementWithValue(LocalNames.Graduation, graduation));
        }

        public void ClearElements()
        {
            elements?.Clear();
        }

        /// <summary>
        /// An explicit scheme override wins over the theme's own scheme; the theme's color table is
        /// used either way.
        /// </summary>
        public Color ToColor(DrawingTheme drawingTheme, ThemeColorScheme? colorSchemeOverride = null)
        {
            return ToColor(drawingTheme.ThemeColors, colorSchemeOverride ?? drawingTheme.ThemeColorScheme);
        }

        public Color ToColor(IThemeColors themeColors, ThemeColorScheme themeColorScheme)
        {
            // Only the theme state looks the base color up; the color state and the not-defined
            // state both use the stored Color, which is Color.Empty in the latter.
            var color = (State == StateThemeColorValid) ? themeColors.GetColor(ThemeColorType, themeColorScheme) : Color;

            if (elements != null && elements.Count > 0)
            {
                // The transforms work on a WPF color passed by reference, so each element sees the
                // output of the one before it.
                var argbColor = System.Windows.Media.Color.FromArgb(color.A, color.R, color.G, color.B);

                foreach (var element in elements)
                {
                    // Graduation elements need the theme slot and scheme to compute their result,
                    // so they use a different Apply overload from every other element.
                    if (element is IGraduation graduation)
                    {
                        graduation.Apply(ThemeColorType, themeColorScheme, ref argbColor);
                    }
                    else
                    {
                        element.Apply(ref argbColor);
                    }
                }

                argbColor.Clamp();

                // Alpha is carried back as well, so transform elements can change transparency,
                // not just RGB.
                color = Color.FromArgb(argbColor.A, argbColor.R, argbColor.G, argbColor.B);
            }

            return color;
        }

        /// <summary>
        /// Creates a ThemeColor structure from the specified Drawing.Color structure.
        /// </summary>
        /// <param name="color">The color.</param>
        /// <returns></returns>
        static public ThemeColor FromColor(Color color, int alpha = 100000)
        {
            // special case where we get given Drawing.Color.Empty
            if (color.IsEmpty)
            {
                // Color.Empty maps to the not-defined state instead of an RGB color, so IsEmpty
                // stays true.
                return Empty;
            }

            // The stored base is always made opaque; any transparency is carried by an alpha
            // element instead.
            var t = new ThemeColor(StateColorValid, ThemeColorType.None, Color.FromArgb(255, color));

            // An explicit alpha below 100000 wins. Otherwise the color's own alpha byte is
            // converted, so A = 128 gives an alpha element of 50196. An opaque color with the
            // default alpha gets no element.
            if (alpha < 100000)
            {
                t.AddElement((IThemeColorElement)CreateElementWithValue(LocalNames.Alpha, alpha));
            }
            else if (color.A != 255)
            {
                t.AddElement((IThemeColorElement)CreateElementWithValue(LocalNames.Alpha, SystemColorAlphaToThemeColorAlpha(color)));
            }
            
            return t;
        }

        public static int AlphaFromTransparencyPercent(float transparencyPercent)
        {
            // NaN and infinite inputs count as 0 percent transparency; other values go through
            // MathEx.Constrain with bounds 0 and 100 first.
            transparencyPercent = float.IsNaN(transparencyPercent) || float.IsInfinity(transparencyPercent) ? 0f : MathEx.Constrain(transparencyPercent, 0f, 100f);
            // Transparency is inverted into an opacity in 1/100000 units: 25 percent gives 100000
            // - 25000 = 75000, and 0 percent gives 100000.
            return 100000 - (int)Math.Round(100000 * (transparencyPercent / 100.0f));
        }

        internal static int SystemColorAlphaToThemeColorAlpha(Color color)
        {
            // Scales the 0–255 alpha byte to 1/100000 units and truncates: 255 gives 100000, 128
            // gives 50196, 0 gives 0.
            return (int)(100000 * (color.A / 255.0f));
        }

        /// <summary>
        /// Creates a copy of the specified ThemeColor structure, optionally replacing its alpha.
        /// </summary>
        static public ThemeColor FromColor(ThemeColor color, int alpha = -1)
        {
            // The private constructor leaves elements null, so the copy gets its own list when the
            // first element is added and never holds the source's list object.
            var t = new ThemeColor(color.State, color.ThemeColorType, color.Color);

            if (color.Elements != null)
            {
                foreach (var element in color.Elements)
                {
                    // Each element goes through ICloneable.Clone before being added, so the copy's
                    // list holds what Clone returns rather than the source's element objects.
                    t.AddElement((IThemeColorElement)((ICloneable)element).Clone());
                }
            }

            // The default -1 keeps the copied alpha elements as they are. Any other value removes
            // them all and then adds one new alpha element only when the value is below 100000, so
            // 100000 or more leaves no alpha element.
            if (alpha > -1)
            {
                t.elements?.RemoveAll(item => item is IAlpha);

                if (alpha < 100000)
                {
                    t.AddElement((IThemeColorElement)CreateElementWithValue(LocalNames.Alpha, alpha));
                }
            }

            return t;
        }

        static public ThemeColor FromTheme(ThemeColorType themeColorType, int alpha = 100000)
        {
            // None cannot be a theme reference, so it yields the empty, not-defined value.
            if (themeColorType == ThemeColorType.None)
            {
                return new ThemeColor();
            }

            // Color stays empty because ToColor looks the color up from the theme in this state.
            var t = new ThemeColor(StateThemeColorValid, themeColorType, Color.Empty);

            if (alpha < 100000)
            {
                t.AddElement((IThemeColorElement)CreateElementWithValue(LocalNames.Alpha, alpha));
            }

            return t;
        }
        
        private ThemeColor(short state, ThemeColorType themeColorType, Color color)
        {
            State = state;
            ThemeColorType = themeColorType;
            Color = color;
            elements = null;
        }

        public ThemeColor(XElement xelement, IXContext context)
        {
            // Assigning a default first gives every field a value, as a struct constructor needs
            // before it can use the property setters.
            this = new ThemeColor();

            XElement solidColorFillElement = null;

            // A schemeClr child wins over an srgbClr child when both exist; with neither, the
            // value is not defined and the nested element loop below is skipped.
            if (xelement.HasElement(XElementConstants.SchemeColor))
            {
                solidColorFillElement = xelement.Element(XElementConstants.SchemeColor);

                State = StateThemeColorValid;
                Color = Color.Empty;
                ThemeColorType = solidColorFillElement.Attribute<ThemeColorType>(XElementConstants.Value);
            }
            else if (xelement.HasElement(XElementConstants.SrgbColor))
            {
                solidColorFillElement = xelement.Element(XElementConstants.SrgbColor);

                State = StateColorValid;
                Color = solidColorFillElement.Attribute(XElementConstants.Value).ToColor();
                ThemeColorType = ThemeColorType.None;
            }
            else
            {
                State = NotDefinedValue;
                Color = Color.Empty;
                ThemeColorType = ThemeColorType.None;
            }

            elements = null;

            // Transform elements nested inside the color child are created by the factory, and
            // null results are dropped.
            if (solidColorFillElement != null && solidColorFillElement.HasElements)
            {
                elements = new List<IThemeColorElement>();

                foreach (var e in solidColorFillElement.Elements())
                {
                    IThemeColorElement element = Factory.CreateElement(e);

                    if (element != null)
                    {
                        elements.Add(element);
                    }
                }
            }

            // Ignore children of the theme color. It is according to Microsoft/Apple to do this.
            List<IThemeColorElement> ignoredElements = new List<IThemeColorElement>();

            // Siblings of the color child, other than the two color element names, are also turned
            // into elements; this is the layout CreateXElement writes.
            foreach (var e in xelement.Elements())
            {
                if (e.Name != XElementConstants.SchemeColor && e.Name != XElementConstants.SrgbColor)
                {
                    IThemeColorElement element = Factory.CreateElement(e);

                    if (element != null)
                    {
                        ignoredElements.Add(element);
                    }
                }
            }

            // When any sibling elements were found, they replace the list built from the nested
            // children rather than being added to it.
            if (ignoredElements.Count > 0)
            {
                elements = ignoredElements;
            }
        }

        /// <summary>
        /// Converts the specified Drawing.Color structure to a ThemeColor structure.
        /// </summary>
        /// <param name="color">The color.</param>
        /// <returns></returns>
        static public implicit operator ThemeColor(Color color)
        {
            // Passing 100000 means no explicit alpha, so transparency comes from the color's own
            // alpha byte.
            return FromColor(color, 100000);
        }

        /// <summary>
        /// Converts the specified TextColor structure to a ThemeColor structure.
        /// </summary>
        /// <param name="textColor">The text color.</param>
        /// <returns></returns>
        static public implicit operator ThemeColor(TextColor textColor)
        {
            // fastest way out if possible
            if (textColor.ThemeColorType == ThemeColorType.None)
            {
                return FromColor(textColor.Color, 100000);
            }

            var t = FromTheme(textColor.ThemeColorType);

            // The text color's graduation becomes a graduation element; 0 adds none.
            t.AddGraduation(textColor.ThemeColorGraduation);

            return t;
        }

        /// <summary>
        /// Converts the specified ThemeColor structure to a TextColor structure.
        /// </summary>
        /// <param name="themeColor">The theme color.</param>
        /// <returns></returns>
        static public implicit operator TextColor(ThemeColor themeColor)
        {
            // Only theme colors keep their slot; RGB and not-defined values become a TextColor
            // built from Color, and their elements are dropped.
            if (themeColor.State == StateThemeColorValid)
            {
                byte themeColorGraduation = 0;

                if (themeColor.elements != null && themeColor.elements.Count > 0)
                {
                    // Only the first element is checked, so a graduation placed after any other
                    // element is not carried into the text color, and no other element is kept.
                    var graduation = themeColor.elements[0] as IGraduation;

                    if (graduation != null)
                    {
                        themeColorGraduation = (byte)graduation.Value;
                    }
                }

                return new TextColor(themeColor.ThemeColorType, themeColorGraduation);
            }

            return new TextColor(themeColor.Color);
        }

        public TextColor ToTextColorWithEffects(IThemeColors themeColors, ThemeColorScheme themeColorScheme)
        {
            // Resolves the theme lookup and all elements to a final RGB first, so the text color
            // keeps the visual result but not the theme link.
            return new TextColor(ToColor(themeColors, themeColorScheme));
        }

        /// <summary>
        /// Gets a value indicating whether this structure is empty; otherwise, False.
        /// </summary>
        /// <value>True if this structure is empty; otherwise, False.</value>
        public bool IsEmpty
        {
            // A color-state value holding Color.Empty also counts as empty; a theme-state value
            // never does.
            get { return State == NotDefinedValue || (State == StateColorValid && Color.IsEmpty); }
        }

        /// <summary>
        /// Tests whether the specified object is a ThemeColor structure and is equivalent to this ThemeColor structure.
        /// </summary>
        /// <param name="obj">The object to test.</param>
        /// <returns>This method returns True if the specified object is a ThemeColor structure equivalent to this ThemeColor structure; otherwise, False.</returns>
        public override bool Equals(object obj)
        {
            if (obj is ThemeColor)
            {
                var colorObject = (ThemeColor)obj;

                if (State == colorObject.State && ThemeColorType == colorObject.ThemeColorType)
                {
                    // Elements are compared pairwise in list order; a null list and an empty list
                    // are not equal.
                    if (elements != null && colorObject.elements != null)
                    {
                        if (elements.Count != colorObject.elements.Count)
                        {
                            return false;
                        }

                        if (elements.Count > 0)
                        {
                            for (int i = 0; i < elements.Count; i++)
                            {
                                if (!elements[i].Equals(colorObject.elements[i]))
                                {
                                    return false;
                                }
                            }
                        }
                    }
                    else if (elements != null || colorObject.elements != null)
                    {
                        return false;
                    }

                    // For theme colors Color is not compared, since ToColor ignores it in that
                    // state.
                    if (State == StateThemeColorValid)
                    {
                        return true;
                    }

                    return Color.Equals(colorObject.Color);
                }
            }

            return false;
        }

        /// <summary>
        /// Returns a hash code for this ThemeColor structure.
        /// </summary>
        /// <returns>An integer value that specifies the hash code for this ThemeColor.</returns>
        public override int GetHashCode()
        {
            // Color, state, type and every element are combined with XOR, so element order does
            // not change the hash.
            var code = Color.GetHashCode() ^ State.GetHashCode() ^ ThemeColorType.GetHashCode();

            if (elements?.Count > 0)
            {
                foreach (var item in elements)
                {
                    code ^= item.GetHashCode();
                }
            }

            return code;
        }

        /// <summary>
        /// Converts this Drawing.ThemeColor structure to a human-readable string.
        /// </summary>
        /// <returns>A string that contains the name of this Drawing.ThemeColor structure.</returns>
        public override string ToString()
        {
            var builder = new StringBuilder(32);

            builder.Append(GetType().Name);
            builder.Append(" [");

            if (IsEmpty)
            {
                builder.Append("Empty");
            }
            else
            {
                // The color bit is tested before the theme bit; a theme color with one element
                // prints as the type name, the slot and that element, separated by commas inside
                // brackets.
                if ((State & StateColorValid) != 0)
                {
                    builder.Append(Color);
                }
                else if ((State & StateThemeColorValid) != 0)
                {
                    builder.Append(ThemeColorType);
                }
                else
                {
                    builder.Append("Empty");
                }
            }

            if (elements != null)
            {
                foreach (var item in elements)
                {
                    builder.Append(", ");
                    builder.Append(item);
                }
            }

            builder.Append("]");

            return builder.ToString();
        }

        /// <summary>
        /// Determines whether the specified ThemeColor values are equal.
        /// </summary>
        /// <param name="left">The first ThemeColor to compare.</param>
        /// <param name="right">The ThemeColor to compare to the left operand.</param>
        /// <returns>This operator returns True if the ThemeColor values are equivalent, otherwise False.</returns>
        static public bool operator ==(ThemeColor left, ThemeColor right)
        {
            return left.Equals(right);
        }

        /// <summary>
        /// Determines whether the specified ThemeColor values are different.
        /// </summary>
        /// <param name="left">The first ThemeColor to compare.</param>
        /// <param name="right">The ThemeColor to compare to the left operand.</param>
        /// <returns>This operator returns True if the ThemeColor values are different, otherwise False.</returns>
        static public bool operator !=(ThemeColor left, ThemeColor right)
        {
            return !(left == right);
        }

        /// <summary>
        /// Determines add elements from the specified ThemeColor to the other value
        /// </summary>
        /// <param name="left">The ThemeColor to add to.</param>
        /// <param name="right">The ThemeColor whose elements are added.</param>
        /// <returns>This operator returns the new values.</returns>
        static public ThemeColor operator +(ThemeColor left, ThemeColor right)
        {
            // The result is a copy of left with cloned elements, followed by clones of right's
            // elements; right's base color, slot and state play no part.
            return left.AddElementsFromThemeColor(right);
        }

        public ThemeColor AddElementsFromThemeColor(ThemeColor themeColor)
        {
            ThemeColor t = FromColor(this, -1);

            // HasElements is checked first because the Elements getter would otherwise create an
            // empty list on the argument copy.
            if (themeColor.HasElements)
            {
                foreach (var element in themeColor.Elements)
                {
                    t.AddElement((IThemeColorElement)((ICloneable)element).Clone());
                }
            }

            return t;
        }

        /// <summary>
        /// True only for a non-empty list; the XML, XElement and serialization writers use it to
        /// skip empty lists.
        /// </summary>
        bool ShouldSerializeElements()
        {
            return elements?.Count > 0;
        }

        /// <summary>
        /// Initializes a new instance of the ThemeColor class as a clone copy of the other ThemeColor instance. 
        /// </summary>
        /// <param name="other">Original object to copy from</param>
        public ThemeColor(ThemeColor other, CopyOptions copyOptions)
        {
            State = other.State;
            ThemeColorType = other.ThemeColorType;
            Color = other.Color;
            // Elements go through ObjectCloner with the given options, not the ICloneable path
            // used by FromColor.
            elements = ObjectCloner.CloneMember(other.elements, copyOptions);
        }

        /// <summary>
        /// Initializes a new instance of the ThemeColor class from a deserialization context that contains serialized data.
        /// </summary>
        private ThemeColor(SerializationInfo info, StreamingContext context)
        {
            // A struct constructor must assign every field before calling a method on this, hence
            // the reset before SetObjectData.
            this = new ThemeColor();
            State = NotDefinedValue;
            ThemeColorType = ThemeColorType.None;
            Color = Color.Empty;
            elements = null;
            SetObjectData(info, context);
        }

        /// <summary>
        /// Sets a Runtime.Serialization.SerializationInfo with the information used to serialize the ThemeColor.
        /// </summary>
        /// <param name="info">The object to populate with serialization information.</param>
        /// <param name="context">The context in which to serialize.</param>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue(SerializationConstants.State, State);
            info.AddValue(SerializationConstants.ThemeColorType, ThemeColorType);
            info.AddValue(SerializationConstants.Color, Color);

            if (ShouldSerializeElements())
            {
                // Only elements of the ThemeColorElement class are stored; other
                // IThemeColorElement implementations in the list are left out, and SetObjectData
                // reads the list back as that same type.
                info.AddValue(SerializationConstants.Elements, elements.OfType<ThemeColorElement>().ToList());
            }
        }

        /// <summary>
        /// Converts an object into its XML representation. 
        /// </summary>
        /// <param name="writer">The System.Xml.XmlWriter stream to which the object is serialized.</param>
        public void WriteXml(XmlWriter writer)
        {
            // Always writes an srgbClr element, even for theme colors; the state and type
            // attributes, not the element name, tell ReadXml which base applies.
            writer.WriteStartElement(XElementConstants.SrgbColor);

            writer.WriteAttributeString(SerializationConstants.State, XmlConvert.ToString(State));
            writer.WriteAttributeString("type", Enum.GetName(typeof(ThemeColorType), ThemeColorType));
            // Color is written in HTML form and read back with ColorTranslator.FromHtml.
            writer.WriteAttributeString(XElementConstants.Value, ColorTranslator.ToHtml(Color));

            if (ShouldSerializeElements())
            {
                foreach (var element in elements)
                {
                    element.WriteToXml(writer);
                }
            }

            writer.WriteEndElement();
        }

        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            // Advances one node before reading attributes from the node the reader lands on; a
            // missing state or type attribute falls back to 0 and None.
            reader.Read();
            State = XmlConvert.ToInt16(reader[SerializationConstants.State] ?? NotDefinedValue.ToString());
            ThemeColorType = (ThemeColorType)Enum.Parse(typeof(ThemeColorType), reader["type"] ?? ThemeColorType.None.ToString());
            Color = ColorTranslator.FromHtml(reader[XElementConstants.Value]);

            if (!reader.IsEmptyElement)
            {
                // Reads child nodes until the srgbClr end tag, passes each start element to the
                // factory and keeps non-null results; Skip then moves past that end tag.
                while (reader.Read())
                {
                    // end of this element
                    if (reader.NodeType == XmlNodeType.EndElement && reader.Name == XElementConstants.SrgbColor)
                    {
                        reader.Skip();
                        break;
                    }

                    if (reader.NodeType == XmlNodeType.Element)
                    {
                        IThemeColorElement element = Factory.CreateElement(reader);

                        if (element != null)
                        {
                            AddElement(element);
                        }
                    }
                }
            }
            else
            {
                reader.Read();
            }

            reader.Read();
        }

        public IHistoryState Save()
        {
            // Snapshots are built from this struct as an ISerializable, and Restore reads them
            // back through SetObjectData.
            return HistoryState.FromISerializable(this, true);
        }

        public void Restore(IHistoryState state)
        {
            // The history state itself goes in the StreamingContext's additional data.
            SetObjectData(state.Info, new StreamingContext(StreamingContextStates.Other, state));
        }

        public void SetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Each read passes the not-defined default for its field.
            State = info.GetInt16(SerializationConstants.State, NotDefinedValue);
            ThemeColorType = info.GetValue(SerializationConstants.ThemeColorType, ThemeColorType.None);
            Color = info.GetValue(SerializationConstants.Color, Color.Empty);

            List<ThemeColorElement> theElements = (List<ThemeColorElement>)info.TryGetValue(SerializationConstants.Elements, typeof(List<ThemeColorElement>));
            // The stored list is turned into a new list of the interface type; a null result
            // leaves elements null.
            elements = theElements?.OfType<IThemeColorElement>().ToList();
        }

        /// <summary>
        /// Copying and assigning data reuse the history snapshot path.
        /// </summary>
        public IHistoryState CopyData() => Save();

        public void AssignData(IHistoryState state) => Restore(state);

        public XElement CreateXElement(IXWriter writer, XName name)
        {
            // The Correct and Incorrect slots need a feature reference, for which the writer is
            // cast to IModelWriter.
            if (IsFeedbackColor && writer != null)
            {
                ((IModelWriter)writer).AddFeatureReference(ManifestFeatures.CustomFeedbackColors.FeatureName);
            }

            return CreateXElement(name);
        }

        public bool IsFeedbackColor
        {
            get
            {
                return ThemeColorType == ThemeColorType.Correct || ThemeColorType == ThemeColorType.Incorrect;
            }
        }

        private XElement CreateXElement(XName name)
        {
            XElement xelement = new XElement(name);

            // An empty value produces only the named element, plus any elements still in the list.
            if (!IsEmpty)
            {
                XElement solidColorFillElement;

                if (State == StateThemeColorValid)
                {
                    solidColorFillElement = new XElement(XElementConstants.SchemeColor, EnumValue.ToXAttribute(XElementConstants.Value, ThemeColorType));
                }
                else
                {
                    solidColorFillElement = new XElement(XElementConstants.SrgbColor, Color.ToRgbXAttribute(XElementConstants.Value));
                    // A non-opaque RGB color with no elements gets an alpha element, e.g. A = 128
                    // gives (int)(128 / 255 × 100000) = 50196. It is added to this instance's own
                    // list, so it stays on the value after the call.
                    if (Color.A != 255 && !ShouldSerializeElements())
                    {
                        AddElement((IThemeColorElement)CreateElementWithValue(LocalNames.Alpha, (int)((Color.A / 255f) * 100000)));
                    }
                }

                xelement.Add(solidColorFillElement);
            }

            // Transform elements are written as siblings of the color child, not inside it, which
            // the XElement constructor reads back as its replacing sibling list.
            if (ShouldSerializeElements())
            {
                foreach (var element in elements.OfType<IThemeColorElement>())
                {
                    xelement.Add(element.CreateXElement(null, null));
                }
            }

            return xelement;
        }

        private static IThemeColorElementFactory factory;
        /// <summary>
        /// Creates the single ThemeColorElementFactory on first use; all element creation in this
        /// struct goes through it.
        /// </summary>
        private static IThemeColorElementFactory Factory
        {
            get
            {
                if (factory == null)
                {
                    factory = new ThemeColorElementFactory();
                }

                return factory;
            }
        }

        public static IThemeColorElement CreateElement(string localName)
        {
            return Factory.CreateElement(localName);
        }

        public static IThemeColorElement CreateElement(OpenXmlElement element)
        {
            return Factory.CreateElement(element);
        }

        /// <summary>
        /// Returns null when the created element does not implement IValueType; otherwise sets its
        /// Value, for example 50000 for a half-opacity alpha element.
        /// </summary>
        public static IValueType CreateElementWithValue(string localName, int value)
        {
            if (CreateElement(localName) is IValueType element)
            {
                element.Value = value;

                return element;
            }

            return null;
        }
    }
}
