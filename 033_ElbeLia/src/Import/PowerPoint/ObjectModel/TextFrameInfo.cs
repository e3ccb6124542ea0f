using System.Xml;
using Zaldaren.Enums;

namespace ElbeLia.Import.PowerPoint.ObjectModel
{
    /// <summary>
    ///   Contains data that represents a TextFrame info.
    /// </summary>
    internal sealed class TextFrameInfo
    {
        /// <summary>
        ///   Gets a value that indicates if the shape should automatically be resized when the text exceeds the bounds of the shape TextFrame.
        /// </summary>
        private MsoAutoSize MsoAutoSize { get; set; }

        /// <summary>
        /// The Autofit, TextDirection and alignment values are all converted on each read from the
        /// raw Office enums stored by the constructor.
        /// </summary>
        public Autofit Autofit => PowerPointTypeConverter.GetAutoFitFromOfficeAutoSize(MsoAutoSize);

        /// <summary>
        ///   Gets the distance, in points, between the left edge of the shape's bounding box and the left edge of the text.
        /// </summary>
        public int LeftMargin { get; private set; }

        /// <summary>
        ///   Gets the distance, in points, between the lower edge of the shape's bounding box and the bottom edge of the text.
        /// </summary>
        public int BottomMargin { get; private set; }

        /// <summary>
        ///   Gets the distance, in points, between the upper edge of the shape's bounding box and the top edge of the text.
        /// </summary>
        public int TopMargin { get; private set; }

        /// <summary>
        ///   Gets the distance, in points, between the right edge of the shape's bounding box and the right edge of the text.
        /// </summary>
        public int RightMargin { get; private set; }

        /// <summary>
        ///   Gets an MsoTextOrientation that represents the orientation of text in a shape.
        /// </summary>
        public MsoTextOrientation MsoTextOrientation { get; private set; }

        public TextDirection TextDirection =>
            PowerPointTypeConverter.GetTextDirectionFromOfficeTextOrientation(MsoTextOrientation);

        /// <summary>
        ///   Gets a value that represents the horizontal anchor of a text in the shape.
        /// </summary>
        private MsoHorizontalAnchor MsoHorizontalAnchor { get; set; }

        public HorizontalAlign HorizontalAlign =>
            PowerPointTypeConverter.GetHorizontalAlignFromOfficeHorizontalAnchor(MsoHorizontalAnchor);

        /// <summary>
        ///   Gets a value that represents the vertical anchor of a text in the shape.
        /// </summary>
        private MsoVerticalAnchor MsoVerticalAnchor { get; set; }

        public VerticalAlign VerticalAlign =>
            PowerPointTypeConverter.GetVerticalAlignFromOfficeVerticalAnchor(MsoVerticalAnchor);

        /// <summary>
        ///   Gets a value that indicates if the text is wrapped within the shape's bounding box.
        /// </summary>
        public bool WordWrap { get; private set; }

        /// <summary>
        /// Each raw integer is cast straight to its Office enum, so a number with no matching
        /// member is kept as it is and passed to the converter.
        /// </summary>
        public TextFrameInfo(XmlNode textFrameNode)
        {
            int autoSize = XmlParser.ParseChildNodeAsInt(textFrameNode, "AutoSize");
            MsoAutoSize = (MsoAutoSize)autoSize;
            // Margins are rounded to whole points with banker's rounding: 7.2 gives 7, and 2.5
            // gives 2.
            LeftMargin = (int)System.Math.Round(XmlParser.ParseChildNodeAsFloat(textFrameNode, "MarginLeft"));
            TopMargin = (int)System.Math.Round(XmlParser.ParseChildNodeAsFloat(textFrameNode, "MarginTop"));
            RightMargin = (int)System.Math.Round(XmlParser.ParseChildNodeAsFloat(textFrameNode, "MarginRight"));
            BottomMargin = (int)System.Math.Round(XmlParser.ParseChildNodeAsFloat(textFrameNode, "MarginBottom"));
            int orientation = XmlParser.ParseChildNodeAsInt(textFrameNode, "Orientation");
            MsoTextOrientation = (MsoTextOrientation)orientation;
            int horizontalAnchor = XmlParser.ParseChildNodeAsInt(textFrameNode, "HorizontalAnchor");
            MsoHorizontalAnchor = (MsoHorizontalAnchor)horizontalAnchor;
            int verticalAnchor = XmlParser.ParseChildNodeAsInt(textFrameNode, "VerticalAnchor");
            MsoVerticalAnchor = (MsoVerticalAnchor)verticalAnchor;
            WordWrap = XmlParser.ParseChildNodeAsBool(textFrameNode, "WordWrap");
        }
    }
}
