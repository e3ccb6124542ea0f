/*
 * Holds one slide's settings as the constructor reads them from its XML node: identifiers,
 * table-of-contents flags, titles, thumbnail path, master background and shape options, advance
 * mode, and an optional color scheme and background fill. Id, index, name and TocLevel come from
 * attributes, and the rest come from child nodes, most read with an explicit default. The color
 * scheme and the background fill are built only when their child nodes exist, and the Has
 * properties report whether they were built. Every setter is private except AdvanceMode, which
 * callers may overwrite after parsing.
 */
using System.Xml;
using Zaldaren.Design.Transitions;
using Zaldaren.Drawing.Theme;
using Zaldaren.Enums;
using Zaldaren.Xml;

namespace ElbeLia.Import.PowerPoint.ObjectModel
{
    internal sealed class SlideInfo
    {
        public int Id { get; private set; }

        public bool TocHidden { get; private set; }

        public int TocLevel { get; private set; }
        
        public int Index { get; private set; }

        public int DesignId { get; private set; }

        public int LayoutId { get; private set; }

        public string Name { get; private set; }
        
        public string Title { get; private set; }

        public string ZaldarenTitle { get; private set; }

        public string ThumbnailPath { get; private set; }

        /// <summary>
        ///     Gets whether this slide should following the master desgin background
        /// </summary>
        public bool FollowMasterBackground { get; private set; }

        /// <summary>
        /// Gets whether this slide should display the master shapes
        /// </summary>
        public bool DisplayMasterShapes { get; private set; }

        public int BackgroundStyleIndex { get; private set; }

        /// <summary>
        /// BackgroundStyle defaults to 0, so a slide counts as using a background style only when a
        /// positive index was read. For example, 3 gives true, while 0 or a negative value gives
        /// false.
        /// </summary>
        public bool UsingBackgroundStyle => BackgroundStyleIndex > 0;

        public FillInfo BackgroundFillInfo { get; private set; }

        public bool HasBackgroundFill => BackgroundFillInfo != null;

        public IThemeColors ThemeColors
        {
            get
            {
                // Builds a new theme-colors object from the parsed scheme on each get, and returns
                // null when the slide had no ColorScheme node.
                if (HasColorScheme)
                {
                    return ColorSchemeInfo.ToThemeColors();
                }

                return null;
            }
        }

        private ColorSchemeInfo ColorSchemeInfo { get; set; }

        public bool HasColorScheme => ColorSchemeInfo != null;

        public AdvanceMode AdvanceMode { get; set; }

        public SlideInfo(XmlNode slideNode)
        {
            Id = XmlParser.ParseAttributeAsInt(slideNode, "id", 0);
            TocHidden = XmlParser.ParseChildNodeAsBool(slideNode, "HideNav", false);
            // TocLevel defaults to 1, not 0, when the attribute is absent.
            TocLevel = XmlParser.ParseAttributeAsInt(slideNode, "TocLevel", 1);
            Index = XmlParser.ParseAttributeAsInt(slideNode, "index", 0);
            Name = XmlParser.ParseAttributeAsString(slideNode, "name");
            Title = XmlParser.ParseChildNodeAsString(slideNode, "SlideTitle", "");
            ZaldarenTitle = XmlParser.ParseChildNodeAsString(slideNode, "ZaldarenSlideTitle", "");
            ThumbnailPath = XmlParser.ParseChildNodeAsString(slideNode, "Thumbnail", "");
            FollowMasterBackground = XmlParser.ParseChildNodeAsBool(slideNode, "FollowMasterBackground", true);
            DisplayMasterShapes = XmlParser.ParseChildNodeAsBool(slideNode, "DisplayMasterShapes", true);
            DesignId = XmlParser.ParseChildNodeAsInt(slideNode, "DesignId", 0);
            LayoutId = XmlParser.ParseChildNodeAsInt(slideNode, "LayoutId", 0);

            BackgroundStyleIndex = XmlParser.ParseChildNodeAsInt(slideNode, "BackgroundStyle", 0);
            var waitForUser = XmlParser.ParseChildNodeAsBool(slideNode, "WaitForUser", false);
            // WaitForUser set to true maps to OnClick, while false or a missing node (default
            // false) maps to Automatic.
            AdvanceMode = waitForUser ? AdvanceMode.OnClick : AdvanceMode.Automatic;

            XmlNode colorSchemeNode = slideNode.SelectSingleNode("ColorScheme");
            if (colorSchemeNode != null)
            {
                ColorSchemeInfo = new ColorSchemeInfo(colorSchemeNode);
            }

            XmlNode backgroundNode = slideNode.SelectSingleNode("Background");
            if (backgroundNode != null)
            {
                BackgroundFillInfo = new FillInfo(backgroundNode);
            }
        }
    }
}
