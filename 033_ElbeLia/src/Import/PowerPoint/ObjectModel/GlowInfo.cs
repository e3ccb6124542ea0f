using System.Xml;
using Zaldaren.Design;
using Zaldaren.Enums;

namespace ElbeLia.Import.PowerPoint.ObjectModel
{
    /// <summary>
    ///     Object model layer around &lt;Glow&gt; nodes in the PowerPoint XML file.
    /// </summary>
    internal sealed class GlowInfo
    {
        /// <summary>
        ///     Constructs a GlowInfo based on the specified node.
        /// </summary>
        public GlowInfo(XmlNode glowNode)
        {
            // A missing or zero radius means no glow, and no colour is read.
            Radius = XmlParser.ParseChildNodeAsInt(glowNode, "Radius");
            if (Radius > 0)
            {
                GlowColorInfo = new ColorInfo(glowNode, "ColorType", "Color");
            }
        }

        /// <summary>
        ///     Gets the size of the glow.
        /// </summary>
        private int Radius { get; set; }

        /// <summary>
        ///     Gets the color of the glow.
        /// </summary>
        private ColorInfo GlowColorInfo { get; set; }

        /// <summary>
        ///     Return the equivalent Zaldaren glow type for this PowerPoint radius size.
        /// </summary>
        public GlowType GlowType
        {
            // Reads the colour's theme type when a colour was read; with no radius
            // GlowColorInfo stays null and a default theme type is passed.
            get { return PowerPointTypeConverter.GetGlowTypeFromOfficeGlowInfo(Radius, GlowColorInfo != null ? GlowColorInfo.ThemeColorType : default); }
        }

        /// <summary>
        ///     Return the equivalent Zaldaren glow spread for this PowerPoint radius size.
        /// </summary>
        public int GlowSpread
        {
            // Depends only on the radius, so it works even when no glow colour was read.
            get { return PowerPointTypeConverter.GetGlowSpreadFromOfficeGlowRadius(Radius); }
        }
    }
}
