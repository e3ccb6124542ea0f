/*
 * Reads one Flash object description from an XML node into properties that are set only by the
 * constructor. These are an id attribute, a Position child holding location and size, trigger and
 * buffer times, a file name, a timeline command, and two options given as enum description
 * strings. The container type and browser options are kept private and exposed only through the
 * mapped VideoDisplayMode and BrowserControls values, while LoadMode is a fixed value.
 */
using System;
using System.Drawing;
using System.Xml;
using Zaldaren.Enums;
using ElbeLia.Import.PowerPoint.ObjectModel;
using Zaldaren.Windows.Forms;
using Zaldaren.Xml;

namespace ElbeLia.Import.PowerPoint.ObjectModel
{
    /// <summary>
    /// Defines FlashObject page properties.
    /// </summary>
    public sealed class FlashObjectInfo
    {
        public FlashObjectInfo(XmlNode flashObjectNode)
        {
            this.Id = XmlParser.ParseAttributeAsInt(flashObjectNode, "id");
            // Location and size both come from this one Position child, so x, y, width and height
            // must all sit under the same element.
            var positionNode = XmlHelper.GetChildNode(flashObjectNode, "Position");
            // Float coordinates are rounded to the nearest integer; for example, an x of 10.6
            // becomes 11 and a width of 99.4 becomes 99.
            this.Position = Point.Round(new PointF(XmlParser.ParseChildNodeAsFloat(positionNode, "x"), XmlParser.ParseChildNodeAsFloat(positionNode, "y")));
            this.Size = Size.Round(new SizeF(XmlParser.ParseChildNodeAsFloat(positionNode, "width"), XmlParser.ParseChildNodeAsFloat(positionNode, "height")));

            this.TriggerTime = XmlParser.ParseChildNodeAsUInt(flashObjectNode, "TriggerTime");

            // This is a Flash Object container type
            var containerType = Common.Description2Enum(XmlParser.ParseChildNodeAsString(flashObjectNode, "ContainerType"), typeof(FlashObjectContainerType)) ?? FlashObjectContainerType.InPlayer;
            // When the description lookup yields null, the ?? above supplies InPlayer, so the cast
            // always receives a value.
            this.ContainerType = (FlashObjectContainerType) containerType;

            // These three child names are written in lower case, unlike the other children this
            // constructor reads.
            this.TimelineCommand = XmlParser.ParseChildNodeAsString(flashObjectNode, "timelinecommand");
            this.Filename = XmlParser.ParseChildNodeAsString(flashObjectNode, "filename");
            this.BufferTime = XmlParser.ParseChildNodeAsInt(flashObjectNode, "buffertime");

            //This is a Flash Object option
            var browserOptions = Common.Description2Enum(XmlParser.ParseChildNodeAsString(flashObjectNode, "BrowserOptions"), typeof(WebObjectBrowserOptions)) ?? WebObjectBrowserOptions.AllBrowserControls;
            // As with the container type, a null lookup falls back to AllBrowserControls, which
            // BrowserControls then maps to Show.
            this.BrowserOptions = (WebObjectBrowserOptions) browserOptions;
        }

        public int Id { get; private set; }
        public Point Position { get; private set; }
        public Size Size { get; private set; }
        public uint TriggerTime { get; private set; }
        FlashObjectContainerType ContainerType { get; set; }
        public string TimelineCommand { get; private set; }
        public string Filename { get; private set; }
        public int BufferTime { get; private set; }
        WebObjectBrowserOptions BrowserOptions { get; set; }

        /// <summary>
        /// A friendly name for the VideoDisplayMode property.
        /// </summary>
        public VideoDisplayMode VideoDisplayMode
        {
            get
            {
                // Only NewWindow yields a floating window. InPlayer, Invalid and any unlisted
                // value all fall back to Embedded.
                switch (this.ContainerType)
                {
                    case FlashObjectContainerType.InPlayer:
                        return VideoDisplayMode.Embedded;
                    case FlashObjectContainerType.NewWindow:
                        return VideoDisplayMode.FloatingWindow;
                    case FlashObjectContainerType.Invalid:
                    default:
                        return VideoDisplayMode.Embedded;
                }
            }
        }

        /// <summary>
        /// A friendly name for the LoadMode property.
        /// </summary>
        public PlayMovie LoadMode
        {
            get
            {
                // Ignores the parsed data and returns Automatic for every object.
                return PlayMovie.Automatic;
            }
        }

        /// <summary>
        /// A friendly name for the BrowserControls property.
        /// </summary>
        public BrowserControls BrowserControls
        {
            get
            {
                // Only the two restricted options hide controls. AllBrowserControls and any other
                // value show them.
                switch (this.BrowserOptions)
                {
                    case WebObjectBrowserOptions.AllBrowserControls:
                        return BrowserControls.Show;
                    case WebObjectBrowserOptions.NoAddressBar:
                    case WebObjectBrowserOptions.NoBrowserControls:
                        return BrowserControls.Hide; // There is no equivalent to "No Address Bar", so we'll just use "Do not display any browser controls"
                    default:
                        return BrowserControls.Show;
                }
            }
        }
    }
}
