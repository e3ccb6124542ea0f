/*
 * Converts raw DrawingML values read from slide XML into numbers and System.Drawing types. The
 * attribute readers parse integers with the invariant culture and fall back to a caller-supplied
 * default when the node or attribute is absent or the text is not a valid Int32. The percentage
 * and angle readers then scale that integer into a float. The enum mappers translate scheme,
 * preset and system colors, rectangle alignments and tile flips through fixed switches, each
 * returning a set fallback for any value without a case. No state is kept, so the methods do not
 * depend on call order.
 */
using Zaldaren.Enums;
using System;
using System.Globalization;
using System.Xml;
using SystemColorValues = DocumentFormat.OpenXml.Drawing.SystemColorValues;

namespace ElbeLia.Import.PowerPoint.OpenXml
{
    internal static class OpenXmlTypeConverter
    {
        /// <summary>
        /// Reads an integer attribute of parentNode itself, "val" by default, not of a child.
        /// Integer-style invariant parsing accepts "42", " -7 " and "+3". It falls back to
        /// defaultValue for "1.5", "1,000" or "", and for "3000000000", which overflows Int32. A
        /// missing node or attribute also gives defaultValue, which cannot be told apart from a
        /// parsed value equal to it.
        /// </summary>
        public static int GetNumberAttributeValue(XmlNode parentNode, int defaultValue = 0, string attributeName = "val")
        {
            try
            {
                if (parentNode != null)
                {
                    // The indexer returns null when the attribute is absent, which is the usual
                    // path for optional DrawingML attributes.
                    var attribute = parentNode.Attributes[attributeName];
                    if (attribute != null)
                        return int.Parse(attribute.Value, CultureInfo.InvariantCulture);
                }
            }
            catch (FormatException) { }
            catch (OverflowException) { }

            // Reached on a null node, a missing attribute or a swallowed parse failure. Exception
            // types other than the two caught above propagate to the caller.
            return defaultValue;
        }

        /// <summary>
        /// Reads a percentage attribute of parentNode and scales it to a fraction, so amt="75000"
        /// returns 0.75. The default is returned as given and is not scaled, so callers pass a
        /// fraction such as 1.0f, not 100000.
        /// </summary>
        public static float GetPercentageFromSimplePercentageType(XmlNode parentNode, string attributeName, float defaultValue)
        {
            try
            {
                if (parentNode != null)
                {
                    var attribute = parentNode.Attributes[attributeName];
                    if (attribute != null)
                        return GetPercentageFromSimplePercentageType(int.Parse(attribute.Value, CultureInfo.InvariantCulture));
                }
            }
            catch (FormatException) { }
            catch (OverflowException) { }

            return defaultValue;
        }

        /// <summary>
        /// Finds a child through the XPath nodeName, evaluated relative to parentNode with
        /// namespaceManager, and reads that child's "val" attribute; an a:alpha child with
        /// val="50000" gives 0.5. Only the first matching node is used. A malformed expression or
        /// an unregistered prefix raises XPathException, which is not caught here.
        /// </summary>
        public static float GetPercentageFromSimplePercentageType(XmlNode parentNode, XmlNamespaceManager namespaceManager, string nodeName, float defaultValue)
        {
            try
            {
                if (parentNode != null)
                {
                    var node = parentNode.SelectSingleNode(nodeName, namespaceManager);
                    // Both the child and its val attribute must exist. A child without val falls
                    // back to the default, exactly as a missing child does.
                    if (node != null && node.Attributes["val"] != null)
                        return GetPercentageFromSimplePercentageType(int.Parse(node.Attributes["val"].Value, CultureInfo.InvariantCulture));
                }
            }
            catch (FormatException) { }
            catch (OverflowException) { }

            return defaultValue;
        }

        /// <summary>
        /// DrawingML percentages count thousandths of a percent. So 100000 maps to 1.0, 25000 to
        /// 0.25 and 150000 to 1.5, and negative values stay negative. Float division keeps the
        /// fractional part, but integers above 16777216 can lose low digits when they are turned
        /// into a float.
        /// </summary>
        public static float GetPercentageFromSimplePercentageType(int value)
        {
            return value / 100000.0f;
        }

        /// <summary>
        /// Reads an angle attribute of parentNode and converts it to degrees, so rot="5400000"
        /// returns 90. The default is returned unconverted, so it must already be in degrees.
        /// </summary>
        public static float GetAngleFromSimpleAngleType(XmlNode parentNode, string attributeName, float defaultValue)
        {
            try
            {
                if (parentNode != null)
                {
                    var attribute = parentNode.Attributes[attributeName];
                    if (attribute != null)
                        return GetAngleFromSimpleAngleType(int.Parse(attribute.Value, CultureInfo.InvariantCulture));
                }
            }
            catch (FormatException) { }
            catch (OverflowException) { }

            return defaultValue;
        }

        /// <summary>
        /// Performs the same child lookup as the percentage reader, but scales the child's val as
        /// an angle: val="2700000" gives 45. A null parentNode, a missing child or a child without
        /// val returns defaultValue.
        /// </summary>
        public static float GetAngleFromSimpleAngleType(XmlNode parentNode, XmlNamespaceManager namespaceManager, string nodeName, float defaultValue)
        {
            try
            {
                if (parentNode != null)
                {
                    var node = parentNode.SelectSingleNode(nodeName, namespaceManager);
                    if (node != null && node.Attributes["val"] != null)
                        return GetAngleFromSimpleAngleType(int.Parse(node.Attributes["val"].Value, CultureInfo.InvariantCulture));
                }
            }
            catch (FormatException) { }
            catch (OverflowException) { }

            return defaultValue;
        }

        /// <summary>
        /// DrawingML angles count 60000ths of a degree, so 60000 gives 1, 21600000 gives 360 and
        /// -5400000 gives -90. Nothing wraps the result into 0 to 360, so values beyond a full turn
        /// keep their size.
        /// </summary>
        public static float GetAngleFromSimpleAngleType(int value)
        {
            return value / 60000.0f;
        }

        /// <summary>
        /// Maps a scheme color slot onto the theme color set. Dark and light slots fold into text
        /// and background: Dark1 and Text1 both give Text1, Light1 and Background1 both give
        /// Background1, and the 2 variants work the same way. Because of this the mapping cannot be
        /// reversed. Accent and hyperlink slots map one to one.
        /// </summary>
        public static ThemeColorType GetThemeColorTypeFromSimpleSchemeColorType(SchemeColorValues schemeColorValue)
        {
            switch (schemeColorValue)
            {
                // Each accent keeps its number, so Accent1 to Accent6 land on the matching theme
                // accent.
                case SchemeColorValues.Accent1:
                    return ThemeColorType.Accent1;
                case SchemeColorValues.Accent2:
                    return ThemeColorType.Accent2;
                case SchemeColorValues.Accent3:
                    return ThemeColorType.Accent3;
                case SchemeColorValues.Accent4:
                    return ThemeColorType.Accent4;
                case SchemeColorValues.Accent5:
                    return ThemeColorType.Accent5;
                case SchemeColorValues.Accent6:
                    return ThemeColorType.Accent6;
                case SchemeColorValues.Background1:
                    return ThemeColorType.Background1;
                case SchemeColorValues.Background2:
                    return ThemeColorType.Background2;
                // Dark1 is treated as the first text color, the same target as Text1 further down.
                case SchemeColorValues.Dark1:
                    return ThemeColorType.Text1;
                case SchemeColorValues.Dark2:
                    return ThemeColorType.Text2;
                case SchemeColorValues.FollowedHyperlink:
                    return ThemeColorType.FollowedHyperlink;
                case SchemeColorValues.Hyperlink:
                    return ThemeColorType.Hyperlink;
                // Light1 shares its target with Background1, so a caller cannot tell which of the
                // two slots the XML named.
                case SchemeColorValues.Light1:
                    return ThemeColorType.Background1;
                case SchemeColorValues.Light2:
                    return ThemeColorType.Background2;
                case SchemeColorValues.Text1:
                    return ThemeColorType.Text1;
                case SchemeColorValues.Text2:
                    return ThemeColorType.Text2;
            }

            // Any scheme value without a case returns the zero value of ThemeColorType, whichever
            // member that is. Callers cannot tell this fallback apart from a genuine mapping to
            // that member.
            return default(ThemeColorType);
        }

        /// <summary>
        /// Maps each preset color onto the System.Drawing named color of the same name. Every
        /// listed color is spelled alike in both enums except MedAquamarine. The results are known
        /// colors, so Color.IsKnownColor is true for them and their ARGB values come from
        /// System.Drawing, not from the XML.
        /// </summary>
        public static System.Drawing.Color GetColorFromPresetColor(PresetColorValues presetColorValue)
        {
            switch (presetColorValue)
            {
                case PresetColorValues.AliceBlue:
                    return System.Drawing.Color.AliceBlue;
                case PresetColorValues.AntiqueWhite:
                    return System.Drawing.Color.AntiqueWhite;
                case PresetColorValues.Aqua:
                    return System.Drawing.Color.Aqua;
                case PresetColorValues.Aquamarine:
                    return System.Drawing.Color.Aquamarine;
                case PresetColorValues.Azure:
                    return System.Drawing.Color.Azure;
                case PresetColorValues.Beige:
                    return System.Drawing.Color.Beige;
                case PresetColorValues.Bisque:
                    return System.Drawing.Color.Bisque;
                case PresetColorValues.Black:
                    return System.Drawing.Color.Black;
                case PresetColorValues.BlanchedAlmond:
                    return System.Drawing.Color.BlanchedAlmond;
                case PresetColorValues.Blue:
                    return System.Drawing.Color.Blue;
                case PresetColorValues.BlueViolet:
                    return System.Drawing.Color.BlueViolet;
                case PresetColorValues.Brown:
                    return System.Drawing.Color.Brown;
                case PresetColorValues.BurlyWood:
                    return System.Drawing.Color.BurlyWood;
                case PresetColorValues.CadetBlue:
                    return System.Drawing.Color.CadetBlue;
                case PresetColorValues.Chartreuse:
                    return System.Drawing.Color.Chartreuse;
                case PresetColorValues.Chocolate:
                    return System.Drawing.Color.Chocolate;
                case PresetColorValues.Coral:
                    return System.Drawing.Color.Coral;
                case PresetColorValues.CornflowerBlue:
                    return System.Drawing.Color.CornflowerBlue;
                case PresetColorValues.Cornsilk:
                    return System.Drawing.Color.Cornsilk;
                case PresetColorValues.Crimson:
                    return System.Drawing.Color.Crimson;
                case PresetColorValues.Cyan:
                    return System.Drawing.Color.Cyan;
                case PresetColorValues.DarkBlue:
                    return System.Drawing.Color.DarkBlue;
                case PresetColorValues.DarkCyan:
                    return System.Drawing.Color.DarkCyan;
                case PresetColorValues.DarkGoldenrod:
                    return System.Drawing.Color.DarkGoldenrod;
                case PresetColorValues.DarkGray:
                    return System.Drawing.Color.DarkGray;
                case PresetColorValues.DarkGreen:
                    return System.Drawing.Color.DarkGreen;
                case PresetColorValues.DarkKhaki:
                    return System.Drawing.Color.DarkKhaki;
                case PresetColorValues.DarkMagenta:
                    return System.Drawing.Color.DarkMagenta;
                case PresetColorValues.DarkOliveGreen:
                    return System.Drawing.Color.DarkOliveGreen;
                case PresetColorValues.DarkOrange:
                    return System.Drawing.Color.DarkOrange;
                case PresetColorValues.DarkOrchid:
                    return System.Drawing.Color.DarkOrchid;
                case PresetColorValues.DarkRed:
                    return System.Drawing.Color.DarkRed;
                case PresetColorValues.DarkSalmon:
                    return System.Drawing.Color.DarkSalmon;
                case PresetColorValues.DarkSeaGreen:
                    return System.Drawing.Color.DarkSeaGreen;
                case PresetColorValues.DarkSlateBlue:
                    return System.Drawing.Color.DarkSlateBlue;
                case PresetColorValues.DarkSlateGray:
                    return System.Drawing.Color.DarkSlateGray;
                case PresetColorValues.DarkTurquoise:
                    return System.Drawing.Color.DarkTurquoise;
                case PresetColorValues.DarkViolet:
                    return System.Drawing.Color.DarkViolet;
                case PresetColorValues.DeepPink:
                    return System.Drawing.Color.DeepPink;
                case PresetColorValues.DeepSkyBlue:
                    return System.Drawing.Color.DeepSkyBlue;
                case PresetColorValues.DimGray:
                    return System.Drawing.Color.DimGray;
                case PresetColorValues.DodgerBlue:
                    return System.Drawing.Color.DodgerBlue;
                case PresetColorValues.Firebrick:
                    return System.Drawing.Color.Firebrick;
                case PresetColorValues.FloralWhite:
                    return System.Drawing.Color.FloralWhite;
                case PresetColorValues.ForestGreen:
                    return System.Drawing.Color.ForestGreen;
                case PresetColorValues.Fuchsia:
                    return System.Drawing.Color.Fuchsia;
                case PresetColorValues.Gainsboro:
                    return System.Drawing.Color.Gainsboro;
                case PresetColorValues.GhostWhite:
                    return System.Drawing.Color.GhostWhite;
                case PresetColorValues.Gold:
                    return System.Drawing.Color.Gold;
                case PresetColorValues.Goldenrod:
                    return System.Drawing.Color.Goldenrod;
                case PresetColorValues.Gray:
                    return System.Drawing.Color.Gray;
                case PresetColorValues.Green:
                    return System.Drawing.Color.Green;
                case PresetColorValues.GreenYellow:
                    return System.Drawing.Color.GreenYellow;
                case PresetColorValues.Honeydew:
                    return System.Drawing.Color.Honeydew;
                case PresetColorValues.HotPink:
                    return System.Drawing.Color.HotPink;
                case PresetColorValues.IndianRed:
                    return System.Drawing.Color.IndianRed;
                case PresetColorValues.Indigo:
                    return System.Drawing.Color.Indigo;
                case PresetColorValues.Ivory:
                    return System.Drawing.Color.Ivory;
                case PresetColorValues.Khaki:
                    return System.Drawing.Color.Khaki;
                case PresetColorValues.Lavender:
                    return System.Drawing.Color.Lavender;
                case PresetColorValues.LavenderBlush:
                    return System.Drawing.Color.LavenderBlush;
                case PresetColorValues.LawnGreen:
                    return System.Drawing.Color.LawnGreen;
                case PresetColorValues.LemonChiffon:
                    return System.Drawing.Color.LemonChiffon;
                case PresetColorValues.LightBlue:
                    return System.Drawing.Color.LightBlue;
                case PresetColorValues.LightCoral:
                    return System.Drawing.Color.LightCoral;
                case PresetColorValues.LightCyan:
                    return System.Drawing.Color.LightCyan;
                case PresetColorValues.LightGoldenrodYellow:
                    return System.Drawing.Color.LightGoldenrodYellow;
                case PresetColorValues.LightGray:
                    return System.Drawing.Color.LightGray;
                case PresetColorValues.LightGreen:
                    return System.Drawing.Color.LightGreen;
                case PresetColorValues.LightPink:
                    return System.Drawing.Color.LightPink;
                case PresetColorValues.LightSalmon:
                    return System.Drawing.Color.LightSalmon;
                case PresetColorValues.LightSeaGreen:
                    return System.Drawing.Color.LightSeaGreen;
                case PresetColorValues.LightSkyBlue:
                    return System.Drawing.Color.LightSkyBlue;
                case PresetColorValues.LightSlateGray:
                    return System.Drawing.Color.LightSlateGray;
                case PresetColorValues.LightSteelBlue:
                    return System.Drawing.Color.LightSteelBlue;
                case PresetColorValues.LightYellow:
                    return System.Drawing.Color.LightYellow;
                case PresetColorValues.Lime:
                    return System.Drawing.Color.Lime;
                case PresetColorValues.LimeGreen:
                    return System.Drawing.Color.LimeGreen;
                case PresetColorValues.Linen:
                    return System.Drawing.Color.Linen;
                case PresetColorValues.Magenta:
                    return System.Drawing.Color.Magenta;
                case PresetColorValues.Maroon:
                    return System.Drawing.Color.Maroon;
                // This is the one case where the names differ: the short DrawingML name maps to
                // System.Drawing's full MediumAquamarine.
                case PresetColorValues.MedAquamarine:
                    return System.Drawing.Color.MediumAquamarine;
                case PresetColorValues.MediumBlue:
                    return System.Drawing.Color.MediumBlue;
                case PresetColorValues.MediumOrchid:
                    return System.Drawing.Color.MediumOrchid;
                case PresetColorValues.MediumPurple:
                    return System.Drawing.Color.MediumPurple;
                case PresetColorValues.MediumSeaGreen:
                    return System.Drawing.Color.MediumSeaGreen;
                case PresetColorValues.MediumSlateBlue:
                    return System.Drawing.Color.MediumSlateBlue;
                case PresetColorValues.MediumSpringGreen:
                    return System.Drawing.Color.MediumSpringGreen;
                case PresetColorValues.MediumTurquoise:
                    return System.Drawing.Color.MediumTurquoise;
                case PresetColorValues.MediumVioletRed:
                    return System.Drawing.Color.MediumVioletRed;
                case PresetColorValues.MidnightBlue:
                    return System.Drawing.Color.MidnightBlue;
                case PresetColorValues.MintCream:
                    return System.Drawing.Color.MintCream;
                case PresetColorValues.MistyRose:
                    return System.Drawing.Color.MistyRose;
                case PresetColorValues.Moccasin:
                    return System.Drawing.Color.Moccasin;
                case PresetColorValues.NavajoWhite:
                    return System.Drawing.Color.NavajoWhite;
                case PresetColorValues.Navy:
                    return System.Drawing.Color.Navy;
                case PresetColorValues.OldLace:
                    return System.Drawing.Color.OldLace;
                case PresetColorValues.Olive:
                    return System.Drawing.Color.Olive;
                case PresetColorValues.OliveDrab:
                    return System.Drawing.Color.OliveDrab;
                case PresetColorValues.Orange:
                    return System.Drawing.Color.Orange;
                case PresetColorValues.OrangeRed:
                    return System.Drawing.Color.OrangeRed;
                case PresetColorValues.Orchid:
                    return System.Drawing.Color.Orchid;
                case PresetColorValues.PaleGoldenrod:
                    return System.Drawing.Color.PaleGoldenrod;
                case PresetColorValues.PaleGreen:
                    return System.Drawing.Color.PaleGreen;
                case PresetColorValues.PaleTurquoise:
                    return System.Drawing.Color.PaleTurquoise;
                case PresetColorValues.PaleVioletRed:
                    return System.Drawing.Color.PaleVioletRed;
                case PresetColorValues.PapayaWhip:
                    return System.Drawing.Color.PapayaWhip;
                case PresetColorValues.PeachPuff:
                    return System.Drawing.Color.PeachPuff;
                case PresetColorValues.Peru:
                    return System.Drawing.Color.Peru;
                case PresetColorValues.Pink:
                    return System.Drawing.Color.Pink;
                case PresetColorValues.Plum:
                    return System.Drawing.Color.Plum;
                case PresetColorValues.PowderBlue:
                    return System.Drawing.Color.PowderBlue;
                case PresetColorValues.Purple:
                    return System.Drawing.Color.Purple;
                case PresetColorValues.Red:
                    return System.Drawing.Color.Red;
                case PresetColorValues.RosyBrown:
                    return System.Drawing.Color.RosyBrown;
                case PresetColorValues.RoyalBlue:
                    return System.Drawing.Color.RoyalBlue;
                case PresetColorValues.SaddleBrown:
                    return System.Drawing.Color.SaddleBrown;
                case PresetColorValues.Salmon:
                    return System.Drawing.Color.Salmon;
                case PresetColorValues.SandyBrown:
                    return System.Drawing.Color.SandyBrown;
                case PresetColorValues.SeaGreen:
                    return System.Drawing.Color.SeaGreen;
                case PresetColorValues.SeaShell:
                    return System.Drawing.Color.SeaShell;
                case PresetColorValues.Sienna:
                    return System.Drawing.Color.Sienna;
                case PresetColorValues.Silver:
                    return System.Drawing.Color.Silver;
                case PresetColorValues.SkyBlue:
                    return System.Drawing.Color.SkyBlue;
                case PresetColorValues.SlateBlue:
                    return System.Drawing.Color.SlateBlue;
                case PresetColorValues.SlateGray:
                    return System.Drawing.Color.SlateGray;
                case PresetColorValues.Snow:
                    return System.Drawing.Color.Snow;
                case PresetColorValues.SpringGreen:
                    return System.Drawing.Color.SpringGreen;
                case PresetColorValues.SteelBlue:
                    return System.Drawing.Color.SteelBlue;
                case PresetColorValues.Tan:
                    return System.Drawing.Color.Tan;
                case PresetColorValues.Teal:
                    return System.Drawing.Color.Teal;
                case PresetColorValues.Thistle:
                    return System.Drawing.Color.Thistle;
                case PresetColorValues.Tomato:
                    return System.Drawing.Color.Tomato;
                case PresetColorValues.Turquoise:
                    return System.Drawing.Color.Turquoise;
                case PresetColorValues.Violet:
                    return System.Drawing.Color.Violet;
                case PresetColorValues.Wheat:
                    return System.Drawing.Color.Wheat;
                case PresetColorValues.White:
                    return System.Drawing.Color.White;
                case PresetColorValues.WhiteSmoke:
                    return System.Drawing.Color.WhiteSmoke;
                case PresetColorValues.Yellow:
                    return System.Drawing.Color.Yellow;
                case PresetColorValues.YellowGreen:
                    return System.Drawing.Color.YellowGreen;
            }

            // A preset value without a case falls back to opaque black, the same result
            // PresetColorValues.Black gives. An unmapped name therefore cannot be told apart from
            // a real black.
            return System.Drawing.Color.Black;
        }

        /// <summary>
        /// Maps DrawingML system color names onto System.Drawing.SystemColors. These colors take
        /// their values from the operating system's current color settings, so the same slide can
        /// import with different colors on different machines. Any last-known color stored beside
        /// the name in the XML plays no part here, since only the enum value is passed in.
        /// </summary>
        public static System.Drawing.Color GetColorFromSystemColor(SystemColorValues systemColorValue)
        {
            switch (systemColorValue)
            {
                // Every case maps to the SystemColors property of the same name, with no renaming
                // anywhere in this switch.
                case SystemColorValues.ActiveBorder:
                    return System.Drawing.SystemColors.ActiveBorder;
                case SystemColorValues.ActiveCaption:
                    return System.Drawing.SystemColors.ActiveCaption;
                case SystemColorValues.ButtonFace:
                    return System.Drawing.SystemColors.ButtonFace;
                case SystemColorValues.ButtonHighlight:
                    return System.Drawing.SystemColors.ButtonHighlight;
                case SystemColorValues.ButtonShadow:
                    return System.Drawing.SystemColors.ButtonShadow;
                case SystemColorValues.GradientActiveCaption:
                    return System.Drawing.SystemColors.GradientActiveCaption;
                case SystemColorValues.GradientInactiveCaption:
                    return System.Drawing.SystemColors.GradientInactiveCaption;
                case SystemColorValues.GrayText:
                    return System.Drawing.SystemColors.GrayText;
                case SystemColorValues.Highlight:
                    return System.Drawing.SystemColors.Highlight;
                case SystemColorValues.HighlightText:
                    return System.Drawing.SystemColors.HighlightText;
                case SystemColorValues.InactiveBorder:
                    return System.Drawing.SystemColors.InactiveBorder;
                case SystemColorValues.InactiveCaption:
                    return System.Drawing.SystemColors.InactiveCaption;
                case SystemColorValues.InactiveCaptionText:
                    return System.Drawing.SystemColors.InactiveCaptionText;
                case SystemColorValues.InfoText:
                    return System.Drawing.SystemColors.InfoText;
                case SystemColorValues.Menu:
                    return System.Drawing.SystemColors.Menu;
                case SystemColorValues.MenuBar:
                    return System.Drawing.SystemColors.MenuBar;
                case SystemColorValues.MenuHighlight:
                    return System.Drawing.SystemColors.MenuHighlight;
                case SystemColorValues.MenuText:
                    return System.Drawing.SystemColors.MenuText;
                case SystemColorValues.ScrollBar:
                    return System.Drawing.SystemColors.ScrollBar;
                case SystemColorValues.Window:
                    return System.Drawing.SystemColors.Window;
                case SystemColorValues.WindowFrame:
                    return System.Drawing.SystemColors.WindowFrame;
                case SystemColorValues.WindowText:
                    return System.Drawing.SystemColors.WindowText;
            }

            // Any system color value without a case returns SystemColors.Control.
            return System.Drawing.SystemColors.Control;
        }

        /// <summary>
        /// Translates a rectangle alignment into ContentAlignment. DrawingML names an edge with one
        /// word and a corner with two, while ContentAlignment always names both axes. So an edge
        /// becomes the middle of that edge: Bottom gives BottomCenter, Left gives MiddleLeft and
        /// Top gives TopCenter, while Center gives MiddleCenter.
        /// </summary>
        public static System.Drawing.ContentAlignment GetContentAlignmentFromRectangleAlignment(RectangleAlignmentValues rectangleAlignmentValue)
        {
            switch (rectangleAlignmentValue)
            {
                case RectangleAlignmentValues.Bottom:
                    return System.Drawing.ContentAlignment.BottomCenter;
                case RectangleAlignmentValues.BottomLeft:
                    return System.Drawing.ContentAlignment.BottomLeft;
                case RectangleAlignmentValues.BottomRight:
                    return System.Drawing.ContentAlignment.BottomRight;
                case RectangleAlignmentValues.Center:
                    return System.Drawing.ContentAlignment.MiddleCenter;
                case RectangleAlignmentValues.Left:
                    return System.Drawing.ContentAlignment.MiddleLeft;
                case RectangleAlignmentValues.Right:
                    return System.Drawing.ContentAlignment.MiddleRight;
                case RectangleAlignmentValues.Top:
                    return System.Drawing.ContentAlignment.TopCenter;
                case RectangleAlignmentValues.TopLeft:
                    return System.Drawing.ContentAlignment.TopLeft;
                case RectangleAlignmentValues.TopRight:
                    return System.Drawing.ContentAlignment.TopRight;
            }

            // Values without a case fall back to MiddleCenter, the same result as Center.
            return System.Drawing.ContentAlignment.MiddleCenter;
        }

        /// <summary>
        /// Translates a tile flip setting into a GDI+ wrap mode. Horizontal mirrors alternate tiles
        /// along X (TileFlipX), Vertical mirrors them along Y (TileFlipY), and both together give
        /// TileFlipXY.
        /// </summary>
        public static System.Drawing.Drawing2D.WrapMode GetWrapModeFromTileFlip(TileFlipValues tileFlipValue)
        {
            switch (tileFlipValue)
            {
                case TileFlipValues.Horizontal:
                    return System.Drawing.Drawing2D.WrapMode.TileFlipX;
                case TileFlipValues.HorizontalAndVertical:
                    return System.Drawing.Drawing2D.WrapMode.TileFlipXY;
                case TileFlipValues.Vertical:
                    return System.Drawing.Drawing2D.WrapMode.TileFlipY;
                // None and every value without a case share this branch, so both tile without
                // mirroring as WrapMode.Tile.
                case TileFlipValues.None:
                default:
                    return System.Drawing.Drawing2D.WrapMode.Tile;
            }
        }
    }
}
