using System.Xml.Serialization;

namespace Zaldaren.Bridgewater.Player.Windows
{
    /// <summary>
    /// A player window: its id, the id it links to, its size and how it is aligned.
    /// </summary>
    public sealed class bwWindow : bwInfiniteLifetimeMarshalByRefObject
    {
        public const string XML_NODE_NAME = "window";

        public bwWindow()
        {
        }

        public bwWindow(string id, string linkId, int width, int height, eAlign align = eAlign.left, eVAlign vAlign = eVAlign.top, eAlignTo alignTo = eAlignTo.content)
        {
            Id = id;
            LinkId = linkId;
            Width = width;
            Height = height;
            Align = align;
            VAlign = vAlign;
            AlignTo = alignTo;
        }

        [XmlAttribute("id")]
        public string Id { get; set; }

        [XmlAttribute("linkId")]
        public string LinkId { get; set; }

        [XmlAttribute("width")]
        public int Width { get; set; }

        [XmlAttribute("height")]
        public int Height { get; set; }

        [XmlAttribute("align")]
        public eAlign Align { get; set; }

        [XmlAttribute("valign")]
        public eVAlign VAlign { get; set; }

        [XmlAttribute("alignTo")]
        public eAlignTo AlignTo { get; set; }
    }
}
