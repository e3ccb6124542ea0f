using Zaldaren.Bridgewater.Common.Drawing;
using Zaldaren.Bridgewater.Player.Objects.Data;
using System.Xml.Serialization;

namespace Zaldaren.Bridgewater.Player.Objects
{
    /// <summary>
    /// A simple object to encapsulate slide window background information
    /// </summary>
    public sealed class bwSlideWindowBg : bwBackground
    {
        /// <summary>
        /// The node name
        /// </summary>
        public const string XML_NODE_NAME = "slidewindowbg";

        /// <summary>
        /// Default constructor
        /// </summary>
        public bwSlideWindowBg()
        {
        }

        /// <summary>
        /// Constructor with fill
        /// </summary>
        /// <param name="fill">The background fill</param>
        /// <param name="width">Width of the background containter</param>
        /// <param name="height">The height of the background container</param>
        public bwSlideWindowBg(int width, int height, bwFill fill) : base(fill)
        {
            // Width and height are stored here, beside the fill that goes to the base background.
            Width = width;
            Height = height;
        }

        /// <summary>
        /// Constructor with image
        /// </summary>
        /// <param name="image">The background image data</param>
        /// <param name="width">Width of the background containter</param>
        /// <param name="height">The height of the background container</param>
        public bwSlideWindowBg(int width, int height, bwImageData image) : base(image)
        {
            // These sizes are kept apart from the image data that goes to the base.
            Width = width;
            Height = height;
        }

        /// <summary>
        /// Constructor with vector
        /// </summary>
        /// <param name="vector">The background vector data</param>
        /// <param name="width">Width of the background containter</param>
        /// <param name="height">The height of the background container</param>
        public bwSlideWindowBg(int width, int height, bwVectorData vector) : base(vector)
        {
            // These sizes are kept apart from the vector data that goes to the base.
            Width = width;
            Height = height;
        }

        /// <summary>
        /// The slide background width
        /// </summary>
        [XmlAttribute("width")]
        public int Width { get; set; }

        /// <summary>
        /// The background container height
        /// </summary>
        [XmlAttribute("height")]
        public int Height { get; set; }
    }
}
