/*
 * Static helpers read a named child node's text or a named attribute and convert it to string,
 * short, int, uint, long, float, bool or Color. Each type has a child-node form and an attribute
 * form. Each form comes in one variant with a built-in fallback and one that takes a caller's
 * default. For the numeric, bool and colour readers, missing or empty input returns the fallback,
 * and caught conversion errors also yield it. Integers and booleans go through the
 * culture-independent XmlConvert; floats use a cached number format whose decimal separator is a
 * dot.
 */
using System;

namespace ElbeLia.Import.PowerPoint
{
    using System.Globalization;
    using System.Xml;

    using Zaldaren.Xml;

    // Helper class to parse XML values into primitive types
    internal sealed class XmlParser
    {
        /// <summary>
        /// Cached number format, built on the first read of CultureInfo and then shared by every
        /// float parse.
        /// </summary>
        private static NumberFormatInfo ni;

        /// <summary>
        /// Despite its name, this returns a NumberFormatInfo. It clones the installed UI culture's
        /// number format and forces only the decimal separator to ".". Cloning gives a writable
        /// copy, so the culture's own format object is never altered.
        /// </summary>
        public static NumberFormatInfo CultureInfo
        {
            get
            {
                if (ni == null)
                {
                    var format = (NumberFormatInfo)System.Globalization.CultureInfo.InstalledUICulture.NumberFormat.Clone();
                    format.NumberDecimalSeparator = ".";
                    ni = format;
                }

                return ni;
            }
        }

        // string

        public static string ParseChildNodeAsString(XmlNode parentNode, string childNodeName)
        {
            var node = XmlHelper.GetChildNode(parentNode, childNodeName);

            if (node != null)
            {
                return node.InnerText;
            }

            return string.Empty;
        }

        /// <summary>
        /// Falls back to defaultValue both when the child is missing and when its text is empty.
        /// </summary>
        public static string ParseChildNodeAsString(XmlNode parentNode, string childNodeName, string defaultValue)
        {
            var result = defaultValue;
            var node = XmlHelper.GetChildNode(parentNode, childNodeName);

            if (node != null)
            {
                var childNodeText = node.InnerText;
                if (!string.IsNullOrEmpty(childNodeText))
                {
                    result = childNodeText;
                }
            }

            return result;
        }

        /// <summary>
        /// Passes the attribute lookup straight through, with no fallback of its own.
        /// </summary>
        public static string ParseAttributeAsString(XmlNode parentNode, string attributeName)
        {
            return XmlHelper.GetAttribute(parentNode, attributeName);
        }

        /// <summary>
        /// An empty attribute counts as missing, so "" yields defaultValue.
        /// </summary>
        public static string ParseAttributeAsString(XmlNode parentNode, string attributeName, string defaultValue)
        {
            var result = defaultValue;
            var attribute = XmlHelper.GetAttribute(parentNode, attributeName);

            if (!string.IsNullOrEmpty(attribute))
            {
                result = attribute;
            }

            return result;
        }

        // short/Int16

        public static short ParseChildNodeAsShort(XmlNode parentNode, string childNodeName)
        {
            var node = XmlHelper.GetChildNode(parentNode, childNodeName);
            short result = 0;

            if (node != null && !string.IsNullOrEmpty(node.InnerText))
            {
                try
                {
                    result = XmlConvert.ToInt16(node.InnerText);
                }
                catch (FormatException)
                {
                }
                catch (OverflowException)
                {
                }
            }

            return result;
        }

        /// <summary>
        /// Same checks as the overload above, but every failure path leaves defaultValue instead of
        /// 0.
        /// </summary>
        public static short ParseChildNodeAsShort(XmlNode parentNode, string childNodeName, short defaultValue)
        {
            var result = defaultValue;
            var node = XmlHelper.GetChildNode(parentNode, childNodeName);

            if (node != null && !string.IsNullOrEmpty(node.InnerText))
            {
                try
                {
                    result = XmlConvert.ToInt16(node.InnerText);
                }
                catch (FormatException)
                {
                }
                catch (OverflowException)
                {
                }
            }

            return result;
        }

        /// <summary>
        /// Returns 0 when the attribute is missing, empty, malformed or outside the Int16 range.
        /// </summary>
        public static short ParseAttributeAsShort(XmlNode parentNode, string attributeName)
        {
            var attribute = XmlHelper.GetAttribute(parentNode, attributeName);
            short result = 0;

            if (!string.IsNullOrEmpty(attribute))
            {
                try
                {
                    result = XmlConvert.ToInt16(attribute);
                }
                catch (FormatException)
                {
                }
                catch (OverflowException)
                {
                }
            }
            return result;
        }

        /// <summary>
        /// short.TryParse runs first, using the current culture's rules, and returns defaultValue
        /// when it fails. Only text it accepts reaches XmlConvert, whose exceptions are still
        /// caught. For example, "70000" fails TryParse and yields defaultValue.
        /// </summary>
        public static short ParseAttributeAsShort(XmlNode parentNode, string attributeName, short defaultValue)
        {
            var result = defaultValue;
            var attribute = XmlHelper.GetAttribute(parentNode, attributeName);

            if (!string.IsNullOrEmpty(attribute))
            {
                try
                {
                    short temp;
                    if (!short.TryParse(attribute, out temp))
                    {
                        result = defaultValue;
                    }
                    else
                    {
                        result = XmlConvert.ToInt16(attribute);
                    }
                }
                catch (FormatException)
                {
                }
                catch (OverflowException)
                {
                }
            }

            return result;
        }

        // int/Int32

        public static int ParseChildNodeAsInt(XmlNode parentNode, string childNodeName)
        {
            var node = XmlHelper.GetChildNode(parentNode, childNodeName);
            var result = 0;

            if (node != null && !string.IsNullOrEmpty(node.InnerText))
            {
                try
                {
                    result = XmlConvert.ToInt32(node.InnerText);
                }
                catch (FormatException)
                {
                }
                catch (OverflowException)
                {
                }
            }

            return result;
        }

        public static int ParseChildNodeAsInt(XmlNode parentNode, string childNodeName, int defaultValue)
        {
            var result = defaultValue;
            var node = XmlHelper.GetChildNode(parentNode, childNodeName);

            if (node != null && !string.IsNullOrEmpty(node.InnerText))
            {
                try
                {
                    result = XmlConvert.ToInt32(node.InnerText);
                }
                catch (FormatException)
                {
                }
                catch (OverflowException)
                {
                }
            }

            return result;
        }

        /// <summary>
        /// BackgroundInfo reads the idx of p:bgRef through this method, so a missing or malformed
        /// idx becomes style index 0.
        /// </summary>
        public static int ParseAttributeAsInt(XmlNode parentNode, string attributeName)
        {
            var attribute = XmlHelper.GetAttribute(parentNode, attributeName);
            var result = 0;

            if (!string.IsNullOrEmpty(attribute))
            {
                try
                {
                    result = XmlConvert.ToInt32(attribute);
                }
                catch (FormatException)
                {
                }
                catch (OverflowException)
                {
                }
            }

            return result;
        }

        /// <summary>
        /// As with the short version, int.TryParse under the current culture screens the text
        /// first. Text it rejects returns defaultValue before XmlConvert is tried.
        /// </summary>
        public static int ParseAttributeAsInt(XmlNode parentNode, string attributeName, int defaultValue)
        {
            var result = defaultValue;
            var attribute = XmlHelper.GetAttribute(parentNode, attributeName);

            if (!string.IsNullOrEmpty(attribute))
            {
                try
                {
                    int temp;
                    if (!int.TryParse(attribute, out temp))
                    {
                        result = defaultValue;
                    }
                    else
                    {
                        result = XmlConvert.ToInt32(attribute);
                    }
                }
                catch (FormatException)
                {
                }
                catch (OverflowException)
                {
                }
            }

            return result;
        }

        // uint/UInt32

        public static uint ParseChildNodeAsUInt(XmlNode parentNode, string childNodeName)
        {
            var node = XmlHelper.GetChildNode(parentNode, childNodeName);
            uint result = 0;

            if (node != null && !string.IsNullOrEmpty(node.InnerText))
            {
                try
                {
                    result = XmlConvert.ToUInt32(node.InnerText);
                }
                catch (FormatException)
                {
                }
                catch (OverflowException)
                {
                }
            }

            return result;
        }

        public static uint ParseChildNodeAsUInt(XmlNode parentNode, string childNodeName, uint defaultValue)
        {
            var result = defaultValue;
            var node = XmlHelper.GetChildNode(parentNode, childNodeName);

            if (node != null && !string.IsNullOrEmpty(node.InnerText))
            {
                try
                {
                    result = XmlConvert.ToUInt32(node.InnerText);
                }
                catch (FormatException)
                {
                }
                catch (OverflowException)
                {
                }
            }

            return result;
        }

        public static uint ParseAttributeAsUInt(XmlNode parentNode, string attributeName)
        {
            var attribute = XmlHelper.GetAttribute(parentNode, attributeName);
            uint result = 0;

            if (!string.IsNullOrEmpty(attribute))
            {
                try
                {
                    result = XmlConvert.ToUInt32(attribute);
                }
                catch (FormatException)
                {
                }
                catch (OverflowException)
                {
                }
            }

            return result;
        }

        /// <summary>
        /// Unlike the short and int overloads with defaults, there is no TryParse pre-check here;
        /// XmlConvert alone decides, and any caught failure leaves defaultValue.
        /// </summary>
        public static uint ParseAttributeAsUInt(XmlNode parentNode, string attributeName, uint defaultValue)
        {
            var result = defaultValue;
            var attribute = XmlHelper.GetAttribute(parentNode, attributeName);

            if (!string.IsNullOrEmpty(attribute))
            {
                try
                {
                    result = XmlConvert.ToUInt32(attribute);
                }
                catch (FormatException)
                {
                }
                catch (OverflowException)
                {
                }
            }

            return result;
        }

        // long/Int64

        public static long ParseChildNodeAsLong(XmlNode parentNode, string childNodeName)
        {
            var node = XmlHelper.GetChildNode(parentNode, childNodeName);
            long result = 0;

            if (node != null && !string.IsNullOrEmpty(node.InnerText))
            {
                try
                {
                    result = XmlConvert.ToInt64(node.InnerText);
                }
                catch (FormatException)
                {
                }
                catch (OverflowException)
                {
                }
            }

            return result;
        }

        public static long ParseChildNodeAsLong(XmlNode parentNode, string childNodeName, long defaultValue)
        {
            var result = defaultValue;
            var node = XmlHelper.GetChildNode(parentNode, childNodeName);

            if (node != null && !string.IsNullOrEmpty(node.InnerText))
            {
                try
                {
                    result = XmlConvert.ToInt64(node.InnerText);
                }
                catch (FormatException)
                {
                }
                catch (OverflowException)
                {
                }
            }

            return result;
        }

        public static long ParseAttributeAsLong(XmlNode parentNode, string attributeName)
        {
            var attribute = XmlHelper.GetAttribute(parentNode, attributeName);
            long result = 0;

            if (!string.IsNullOrEmpty(attribute))
            {
                try
                {
                    result = XmlConvert.ToInt64(attribute);
                }
                catch (FormatException)
                {
                }
                catch (OverflowException)
                {
                }
            }
            return result;
        }

        public static long ParseAttributeAsLong(XmlNode parentNode, string attributeName, long defaultValue)
        {
            var result = defaultValue;
            var attribute = XmlHelper.GetAttribute(parentNode, attributeName);

            if (!string.IsNullOrEmpty(attribute))
            {
                try
                {
                    result = XmlConvert.ToInt64(attribute);
                }
                catch (FormatException)
                {
                }
                catch (OverflowException)
                {
                }
            }

            return result;
        }

        // float/Single

        public static float ParseChildNodeAsFloat(XmlNode parentNode, string childNodeName)
        {
            var node = XmlHelper.GetChildNode(parentNode, childNodeName);
            float result = 0;

            if (node != null && !string.IsNullOrEmpty(node.InnerText))
            {
                try
                {
                    result = float.Parse(node.InnerText.Replace(",", "."), CultureInfo);
                }
                catch (FormatException)
                {
                }
                catch (OverflowException)
                {
                }
            }

            return result;
        }

        public static float ParseChildNodeAsFloat(XmlNode parentNode, string childNodeName, float defaultValue)
        {
            var result = defaultValue;
            var node = XmlHelper.GetChildNode(parentNode, childNodeName);

            if (node != null && !string.IsNullOrEmpty(node.InnerText))
            {
                try
                {
                    result = float.Parse(node.InnerText.Replace(",", "."), CultureInfo);
                }
                catch (FormatException)
                {
                }
                catch (OverflowException)
                {
                }
            }

            return result;
        }

        /// <summary>
        /// Applies the same comma-to-dot replacement as the child-node reader before parsing;
        /// missing or empty attributes return 0.
        /// </summary>
        public static float ParseAttributeAsFloat(XmlNode parentNode, string attributeName)
        {
            var attribute = XmlHelper.GetAttribute(parentNode, attributeName);
            float result = 0;

            if (!string.IsNullOrEmpty(attribute))
            {
                try
                {
                    attribute = attribute.Replace(",", ".");
                    result = float.Parse(attribute, CultureInfo);
                }
                catch (FormatException)
                {
                }
                catch (OverflowException)
                {
                }
            }
            return result;
        }

        public static float ParseAttributeAsFloat(XmlNode parentNode, string attributeName, float defaultValue)
        {
            var result = defaultValue;
            var attribute = XmlHelper.GetAttribute(parentNode, attributeName);

            if (!string.IsNullOrEmpty(attribute))
            {
                try
                {
                    attribute = attribute.Replace(",", ".");
                    result = float.Parse(attribute, CultureInfo);
                }
                catch (FormatException)
                {
                }
                catch (OverflowException)
                {
                }
            }

            return result;
        }

        // bool/Boolean

        public static bool ParseChildNodeAsBool(XmlNode parentNode, string childNodeName)
        {
            var node = XmlHelper.GetChildNode(parentNode, childNodeName);
            var result = false;
            if (node != null && !string.IsNullOrEmpty(node.InnerText))
            {
                try
                {
                    result = XmlConvert.ToBoolean(node.InnerText.ToLowerInvariant());
                }
                catch (FormatException)
                {
                }
            }

            return result;
        }

        /// <summary>
        /// The empty check runs on the lowercased text, so a missing child and an empty child both
        /// return defaultValue.
        /// </summary>
        public static bool ParseChildNodeAsBool(XmlNode parentNode, string childNodeName, bool defaultValue)
        {
            var result = defaultValue;
            var node = XmlHelper.GetChildNode(parentNode, childNodeName);

            if (node != null)
            {
                var text = node.InnerText.ToLowerInvariant();

                if (!string.IsNullOrEmpty(text))
                {
                    try
                    {
                        result = XmlConvert.ToBoolean(text);
                    }
                    catch (FormatException)
                    {
                    }
                }
            }

            return result;
        }

        public static bool ParseAttributeAsBool(XmlNode parentNode, string attributeName)
        {
            var attribute = XmlHelper.GetAttribute(parentNode, attributeName);
            var result = false;

            if (!string.IsNullOrEmpty(attribute))
            {
                try
                {
                    result = XmlConvert.ToBoolean(attribute.ToLowerInvariant());
                }
                catch (FormatException)
                {
                }
            }

            return result;
        }

        /// <summary>
        /// After lowercasing, an empty attribute leaves defaultValue, while values such as "TRUE"
        /// or "1" give true.
        /// </summary>
        public static bool ParseAttributeAsBool(XmlNode parentNode, string attributeName, bool defaultValue)
        {
            var result = defaultValue;

            // Remove case sensitivity by converting to lowercase
            var attribute = XmlHelper.GetAttribute(parentNode, attributeName)
                .ToLowerInvariant();

            if (!string.IsNullOrEmpty(attribute))
            {
                try
                {
                    result = XmlConvert.ToBoolean(attribute);
                }
                catch (FormatException)
                {
                }
            }

            return result;
        }

        // color
        public static System.Drawing.Color ParseChildNodeAsColor(XmlNode parentNode, string childNodeName)
        {
            int result = System.Drawing.Color.White.ToArgb();
            var node = XmlHelper.GetChildNode(parentNode, childNodeName);

            if (node != null)
            {
                try
                {
                    result = XmlConvert.ToInt32(node.InnerText);
                }
                catch (FormatException)
                {
                }
                catch (OverflowException)
                {
                }
            }

            return ConvertIntToColor(255, result);
        }

        /// <summary>
        /// The default colour is packed with ToArgb and passed as the int fallback, then split back
        /// into bytes. On a little-endian machine, byte 3 is alpha and bytes 2, 1, 0 are red,
        /// green, blue, matching ToArgb's layout, so a missing child returns the default colour.
        /// Unlike the overload without a default, parsed text keeps its own alpha byte: "-16776961"
        /// (0xFF0000FF) yields opaque blue.
        /// </summary>
        public static System.Drawing.Color ParseChildNodeAsColor(
            XmlNode parentNode,
            string childNodeName,
            System.Drawing.Color defaultValue)
        {
            var result = defaultValue;
            try
            {
                var defaultColor = defaultValue.ToArgb();
                var byteArray = BitConverter.GetBytes(ParseChildNodeAsInt(parentNode, childNodeName, defaultColor));
                var alpha = byteArray[3];
                var red = byteArray[2];
                var green = byteArray[1];
                var blue = byteArray[0];
                result = System.Drawing.Color.FromArgb(alpha, red, green, blue);
            }
            catch (ArgumentException)
            {
            }
            return result;
        }

        /// <summary>
        /// Mirrors the child-node reader: a missing, empty or unparsable attribute gives white, and
        /// parsed values lose their top byte to a forced alpha of 255.
        /// </summary>
        public static System.Drawing.Color ParseAttributeAsColor(XmlNode parentNode, string attributeName)
        {
            var result = System.Drawing.Color.White.ToArgb();
            var attribute = XmlHelper.GetAttribute(parentNode, attributeName);

            if (!string.IsNullOrEmpty(attribute))
            {
                try
                {
                    result = XmlConvert.ToInt32(attribute);
                }
                catch (FormatException)
                {
                }
                catch (OverflowException)
                {
                }
            }

            return ConvertIntToColor(255, result);
        }

        /// <summary>
        /// Uses the same byte split as the child-node overload with a default. A missing or
        /// unparsable attribute returns defaultValue, and parsed text keeps its own alpha, so "-1"
        /// gives opaque white.
        /// </summary>
        public static System.Drawing.Color ParseAttributeAsColor(
            XmlNode parentNode,
            string attributeName,
            System.Drawing.Color defaultValue)
        {
            var result = defaultValue;
            try
            {
                var defaultColor = defaultValue.ToArgb();
                var byteArray = BitConverter.GetBytes(ParseAttributeAsInt(parentNode, attributeName, defaultColor));
                var alpha = byteArray[3];
                var red = byteArray[2];
                var green = byteArray[1];
                var blue = byteArray[0];
                result = System.Drawing.Color.FromArgb(alpha, red, green, blue);
            }
            catch (ArgumentException)
            {
            }
            return result;
        }

        /// <summary>
        /// Builds a colour from the integer's bytes in the order BitConverter returns them. Byte 0
        /// becomes red, byte 1 green and byte 2 blue, and byte 3 is replaced by the alpha argument.
        /// On a little-endian machine, 0x00FF0000 therefore gives blue 255 rather than red.
        /// </summary>
        private static System.Drawing.Color ConvertIntToColor(int alpha, int color)
        {
            var byteArray = BitConverter.GetBytes(color);

            return System.Drawing.Color.FromArgb(alpha, byteArray[0], byteArray[1], byteArray[2]);
        }
    }
}
