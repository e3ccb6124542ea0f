/*
 * Reads presentation-level data from one XML node: the version number, the slide size built from
 * Width and Height, the slide count and, for versions above 11, the PPTXCopy path.
 */
using System.Drawing;
using System.Xml;

namespace ElbeLia.Import.PowerPoint.ObjectModel
{
    internal sealed class PresentationInfo
    {
        public int Version { get; private set; }

        public string OpenXmlFile { get; private set; }

        public Size Size { get; private set; }

        public int SlideCount { get; private set; }

        public PresentationInfo(XmlNode presentationNode)
        {
            Version = XmlParser.ParseChildNodeAsInt(presentationNode, "PPTVersion");
            // For version 11 or below, OpenXmlFile is never assigned and stays null.
            if (Version > 11)
            {
                OpenXmlFile = XmlParser.ParseChildNodeAsString(presentationNode, "PPTXCopy");
            }

            int width = XmlParser.ParseChildNodeAsInt(presentationNode, "Width");
            int height = XmlParser.ParseChildNodeAsInt(presentationNode, "Height");
            Size = new Size(width, height);

            SlideCount = XmlParser.ParseChildNodeAsInt(presentationNode, "SlideCount");
        }
    }
}
