/*
 * Reads one paragraph node's formatting attributes (alignment, bullet, text direction, spacing and
 * indents) and builds a list of exactly 32 tab stops. The constructor parses the attributes first
 * and calls CreateTabs last, which derives tab positions from the default tab size. TextAlign and
 * HorizontalAlign are not stored; they are computed from the stored Office alignment through
 * PowerPointTypeConverter each time they are read.
 */
using System;
using System.Drawing;
using System.Xml;
using Zaldaren.Enums;
using Zaldaren.Text;

namespace ElbeLia.Import.PowerPoint.ObjectModel
{
    internal sealed class ParagraphInfo
    {
        private MsoParagraphAlignment MsoParagraphAlignment { get; set; }
        private Single DefaultTabSize { get; set; }

        public TabInfo[] Tabs { get; private set; }

        public Boolean RightToLeft { get; set; }

        public TextAlign TextAlign
        {
            get { return PowerPointTypeConverter.GetTextAlignFromOfficeParagraphAlignment(MsoParagraphAlignment); }
        }

        public HorizontalAlign HorizontalAlign
        {
            // HorizontalAlign is derived from TextAlign, so both follow the same stored Office
            // alignment.
            get { return PowerPointTypeConverter.GetHorizontalAlignFromTextAlign(TextAlign); }
        }

        private MsoBaselineAlignment MsoBaseLineAlignment { get; set; }
        public LineSpacingRule LineRuleWithin { get; private set; }
        public Single SpaceWithin { get; private set; }
        public Single SpaceBefore { get; private set; }
        public Single SpaceAfter { get; private set; }
        public Int32 IndentLevel { get; private set; }
        public Single LeftIndent { get; private set;      }
        public Single FirstLineIndent { get; private set; }
        public BulletInfo BulletInfo { get; private set; }

        public Boolean IsBulleted
        {
            // A paragraph is bulleted when its numbering format is anything other than Empty.
            get { return !BulletInfo.NumberingFormat.Equals(NumberingFormat.Empty); }
        }

        public ParagraphInfo(XmlNode paragraphNode)
        {
            // Parse paragraph Alignment.
            var alignment = XmlParser.ParseAttributeAsInt(paragraphNode, "Alignment");
            MsoParagraphAlignment = (MsoParagraphAlignment)alignment;

            // Parse Bullet
            BulletInfo = new BulletInfo(paragraphNode);

            // Parse paragraph text direction.
            var textDirection = XmlParser.ParseAttributeAsInt(paragraphNode, "TextDirection", 1);
            // When TextDirection is absent it defaults to 1, and only the value 2 means
            // right-to-left.
            RightToLeft = textDirection == 2;

            var baseLineAlignment = XmlParser.ParseAttributeAsInt(paragraphNode, "BaseLineAlignment");
            MsoBaseLineAlignment = (MsoBaselineAlignment)baseLineAlignment;

            LineRuleWithin = (LineSpacingRule)XmlParser.ParseAttributeAsInt(paragraphNode, "LineRuleWithin");
            SpaceWithin    = XmlParser.ParseAttributeAsFloat(paragraphNode, "SpaceWithin", 0);
            SpaceBefore    = XmlParser.ParseAttributeAsFloat(paragraphNode, "SpaceBefore");
            SpaceAfter     = XmlParser.ParseAttributeAsFloat(paragraphNode, "SpaceAfter");
            IndentLevel    = XmlParser.ParseAttributeAsInt(paragraphNode, "IndentLevel");
            LeftIndent     = XmlParser.ParseAttributeAsFloat(paragraphNode, "LeftIndent");
            FirstLineIndent = XmlParser.ParseAttributeAsFloat(paragraphNode, "FirstLineIndent");

            CreateTabs(paragraphNode);
        }

        /// <summary>
        /// This runs last in the constructor and sets both DefaultTabSize and Tabs, and the 0-to-96
        /// substitution must happen before either tab loop divides by the size.
        /// </summary>
        private void CreateTabs(XmlNode paragraphNode)
        {
            var tabsNode = paragraphNode.SelectSingleNode("Tabs");
            DefaultTabSize = XmlParser.ParseAttributeAsFloat(tabsNode, "Default");

            // Office 2007 Default Tab Size = 0f, but we use 96 pixels. Otherwise we get a divide by 0 error calculating tabs next.
            if (DefaultTabSize == 0f)
                DefaultTabSize = 96f;

            var officeTabInfos = new System.Collections.Generic.List<TabInfo>();
            if (tabsNode != null)
            {
                // Parse tabs.
                var tabNodes = tabsNode.SelectNodes("Tab");
                // Stops are taken in document order without sorting, so both the replacement stops
                // and the padding build on whichever stop is last in the list.
                foreach (XmlNode tabNode in tabNodes)
                {
                    var tabInfo = new TabInfo(XmlParser.ParseAttributeAsFloat(tabNode, "Position"), (MsoTabAlignment)XmlParser.ParseAttributeAsInt(tabNode, "Type"));
                    // Left and decimal stops are kept as given, and any other type is replaced by
                    // a left stop at the next multiple of the default size past the previous kept
                    // stop.
                    if (tabInfo.Alignment == MsoTabAlignment.msoTabStopLeft || tabInfo.Alignment == MsoTabAlignment.msoTabStopDecimal)
                        officeTabInfos.Add(tabInfo);
                    else
                    {
                        // Decode Center|Right|Modern|Spaced into a TAB_LEFT.
                        var count = (Int32)Math.Floor((double)((officeTabInfos.Count == 0 ? 0f : officeTabInfos[officeTabInfos.Count - 1].Location) / DefaultTabSize));
                        var location = DefaultTabSize * (count + 1);
                        officeTabInfos.Add(new TabInfo(location, MsoTabAlignment.msoTabStopLeft));
                    }
                }
            }

            // Build final tab list, filling in the gaps.
            var newTabInfos = new System.Collections.Generic.List<TabInfo>();
            var lastLocation = 0f;
            // The result always has 32 stops: parsed stops beyond 32 are dropped, and a shorter
            // list is padded.
            for (var i = 0; i < 32; i++)
            {
                if (i < officeTabInfos.Count)
                {
                    var tabInfo = officeTabInfos[i];
                    newTabInfos.Add(tabInfo);
                    lastLocation = tabInfo.Location;
                }
                else
                {
                    // Padding continues from the last stop, so with a default of 96 and a last
                    // stop at 200, floor(200/96) is 2 and the next stops are 288, 384 and so on. A
                    // stop exactly on a multiple, such as 192, is followed by 288, so no duplicate
                    // is produced.
                    var count = (Int32)Math.Floor(lastLocation / DefaultTabSize);
                    var location = DefaultTabSize * (count + 1);
                    newTabInfos.Add(new TabInfo(location, MsoTabAlignment.msoTabStopLeft));
                    lastLocation = location;
                }
            }
            Tabs = newTabInfos.ToArray();
        }
    }
}
