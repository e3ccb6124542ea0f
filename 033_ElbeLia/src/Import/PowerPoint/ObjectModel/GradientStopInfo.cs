using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Xml;

namespace ElbeLia.Import.PowerPoint.ObjectModel
{
    /// <summary>
    ///     Object model layer around &lt;GradientStop&gt; nodes in the PowerPoint XML file.
    /// </summary>
    internal sealed class GradientStopInfo
    {
        /// <summary>
        ///     Constructs a GradientStopInfo based on the specified node.
        /// </summary>
        private GradientStopInfo(XmlNode gradientStopNode)
        {
            // A missing child is parsed by XmlParser's default for that child.
            Position = XmlParser.ParseChildNodeAsFloat(gradientStopNode, "Position");
            Transparency = XmlParser.ParseChildNodeAsFloat(gradientStopNode, "Transparency");
            ColorInfo = new ColorInfo(gradientStopNode, "ColorType", "Color");
        }

        /// <summary>
        ///     Gets the normalized position, where 0.0 corresponds to the startpoint
        ///     and 1.0 correspond to the endpoint.
        /// </summary>
        public float Position { get; private set; }

        /// <summary>
        ///     Gets the transparency, where 0.0 is opaque and 1.0 is completely transparent.
        /// </summary>
        public float Transparency { get; private set; }
        
        /// <summary>
        ///     Gets the color of the gradient stop.
        /// </summary>
        public ColorInfo ColorInfo { get; private set; }

        /// <summary>
        /// Returns stops in document order; an empty list when the node has no
        /// GradientStops/GradientStop children. Callers pair adjacent entries, so order matters.
        /// </summary>
        public static ReadOnlyCollection<GradientStopInfo> GetGradientStopInfos(XmlNode parentNode)
        {
            var gradientStopInfoCollection = new List<GradientStopInfo>();
            XmlNodeList gradientStopNodes = parentNode.SelectNodes("GradientStops/GradientStop");
            foreach (XmlNode gradientStopNode in gradientStopNodes)
            {
                gradientStopInfoCollection.Add(new GradientStopInfo(gradientStopNode));
            }
            return new ReadOnlyCollection<GradientStopInfo>(gradientStopInfoCollection);
        }
    }
}
