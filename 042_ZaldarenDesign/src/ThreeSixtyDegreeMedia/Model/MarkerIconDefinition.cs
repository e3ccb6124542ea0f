/*
 * Describes a marker icon as SVG markup together with the same markup encoded as a base64 data
 * URL. An icon can be built from supplied SVG, from an existing data URL, or from a number
 * rendered as text. Supplied and numbered SVG pass through PrepareSvg before encoding, which sizes
 * the root to 256 by 256, gives it the icon class and wraps its children in a group. A data URL is
 * only decoded, so its markup stays as it was. Numbered icons are cached per number in a static
 * concurrent dictionary, so repeated requests for one number return one shared instance.
 */
using System;
using System.Collections.Concurrent;
using System.Text;
using System.Xml;

namespace Zaldaren.Design.ThreeSixtyDegreeMedia.Model
{
    public sealed class MarkerIconDefinition
    {
        /// <summary>
        /// Prefix of every data URL this class writes, including the space after the comma.
        /// Decoding removes every occurrence of exactly this text before the base64 step.
        /// </summary>
        private const string SvgMime = "data:image/svg+xml;base64, ";

        private static readonly ConcurrentDictionary<int, MarkerIconDefinition> NumberedSvgIconCache = new ConcurrentDictionary<int, MarkerIconDefinition>();

        public string IconName { get; }

        public string DisplayName { get; }

        public string IconSvgString { get; }

        public string IconSvgDataUrl { get; }

        internal MarkerIconDefinition(string displayName, string svgSource)
            : this(null, displayName, svgSource)
        { }

        /// <summary>
        /// svgSource is parsed as XML, so markup that is not well formed makes LoadXml throw and no
        /// instance is created. The two-argument overload passes null as iconName.
        /// </summary>
        internal MarkerIconDefinition(string iconName, string displayName, string svgSource)
        {
            this.IconName = iconName;
            this.DisplayName = displayName;
            this.IconSvgString = PrepareSvg(svgSource);
            this.IconSvgDataUrl = ToBase64EncodedDataUrl(this.IconSvgString);
        }

        /// <summary>
        /// Keeps the given data URL as is and derives the markup by decoding it, so custom icons
        /// never go through PrepareSvg.
        /// </summary>
        private MarkerIconDefinition(string iconSvgDataUrl)
        {
            this.IconName = null;
            this.DisplayName = null;
            this.IconSvgString = FromBase64EncodedDataUrl(iconSvgDataUrl);
            this.IconSvgDataUrl = iconSvgDataUrl;
        }

        internal static MarkerIconDefinition GetCustomMarkerIconDefinition(string iconSvgDataUrl) => new MarkerIconDefinition(iconSvgDataUrl);

        /// <summary>
        /// The display name is the number as text, for example 7 becomes "7". Under concurrent
        /// first calls for one number, GetOrAdd may run the factory more than once, but only one
        /// result is stored and returned.
        /// </summary>
        internal static MarkerIconDefinition GetNumberedMarkerIconDefinition(int number) =>
            NumberedSvgIconCache.GetOrAdd(number, n => new MarkerIconDefinition($"{n}", FormatNumberedMarkerIconSvg(number)));

        private static string FormatNumberedMarkerIconSvg(int number)
        {
            // Numbers of 100 and above use a wider, shorter 50 by 25 viewBox with a 30px font so
            // three digits fit. Smaller numbers such as 7 or 42, and also negative numbers, get
            // the 50 by 35 box with a 45px font.
            if (number >= 100)
            {
                // Doubled braces are literal braces in the interpolated string, so the CSS rule
                // survives and only {number} is substituted.
                return @$"<svg viewBox='0 0 50 25' xmlns='http://www.w3.org/2000/svg'>
                        <style>
                          .numbered {{ font: bold 30px sans-serif; }}
                        </style>
                        <text text-anchor='middle' x='25' y='23' class='numbered'>{number}</text>
                      </svg>";
            }
            else
            {
                return @$"<svg viewBox='0 0 50 35' xmlns='http://www.w3.org/2000/svg'>
                        <style>
                          .numbered {{ font: bold 45px sans-serif; }}
                        </style>
                        <text text-anchor='middle' x='25' y='33' class='numbered'>{number}</text>
                      </svg>";
            }            
        }

        private static string PrepareSvg(string xml)
        {
            var doc = new XmlDocument();
            doc.LoadXml(xml);

            var root = doc.DocumentElement;
            // Overwrites any existing width and height, so every prepared icon declares 256 by 256
            // whatever its source size.
            root.SetAttribute("width", 256.ToString());
            root.SetAttribute("height", 256.ToString());
            root.SetAttribute("class", "icon");

            // Created in the root's namespace, so the group serializes as an element of the same
            // namespace instead of carrying an empty xmlns.
            var g = doc.CreateElement("g", root.NamespaceURI);
            
            // Children are cloned rather than moved, because moving nodes out of ChildNodes during
            // enumeration would change the collection mid-loop.
            foreach (var child in root.ChildNodes)
            {
                var importedNode = ((XmlNode)child).CloneNode(true);
                g.AppendChild(importedNode);
            }

            // Clearing InnerXml removes every original child, including style elements and
            // whitespace. The group holding their copies then becomes the root's only child.
            root.InnerXml = string.Empty;
            root.AppendChild(g);
            
            return doc.OuterXml;
        }

        private static string ToBase64EncodedDataUrl(string svg)
        {
            // Encodes the markup as UTF-8 bytes, converts them to base64 and adds SvgMime in
            // front. FromBase64EncodedDataUrl reverses these steps.
            return SvgMime + Convert.ToBase64String(Encoding.UTF8.GetBytes(svg));
        }

        private static string FromBase64EncodedDataUrl(string iconSvgDataUrl)
        {
            return Encoding.UTF8.GetString(Convert.FromBase64String(iconSvgDataUrl.Replace(SvgMime, string.Empty, StringComparison.Ordinal)));
        }
    }
}
