using System.Drawing;
using System.Xml;
using Zaldaren.Xml;

namespace ElbeLia.Import.PowerPoint.ObjectModel
{
    /// <summary>
    /// Represents a Storyline 360 Video or YouTube shape.
    /// </summary>
    public sealed class VideoObjectInfo
    {
        /// <summary>
        /// All fields are readonly and set once in the constructor; the public properties only
        /// return them.
        /// </summary>
        private readonly string id;
        private readonly string containerType;
        private readonly string videoSourceType;
        private readonly string videoTitle;
        private readonly bool thumbnailPlaceholder;
        private readonly string originalPath;
        private readonly string sourcePath;
        private readonly string path;
        private readonly string player;
        private readonly bool showControls;
        private readonly float layerTiming;
        private readonly string videoMode;
        private readonly int movieDuration;
        private readonly Rectangle position;
        private readonly bool compressedOnInsert;
        private readonly bool compressOnPublish;
        private readonly string altText;

        /// <summary>
        /// Gets the internal identifier of the object.
        /// </summary>
        public string Id => id;
        /// <summary>
        /// Gets the internal classification of the video as audio or video.
        /// </summary>
        public string ContainerType => containerType;

        public string VideoSourceType => videoSourceType;
        /// <summary>
        /// Gets the name of the video file.
        /// </summary>
        public string VideoTitle => videoTitle;
        /// <summary>
        /// Gets a value indicating whether the first frame is a poster image.
        /// </summary>
        public bool ThumbnailPlaceholder => thumbnailPlaceholder;
        /// <summary>
        /// Gets the original source path of the video file.
        /// </summary>
        public string OriginalPath => originalPath;
        /// <summary>
        /// Gets the path to the video file.
        /// </summary>
        public string SourcePath => sourcePath;
        /// <summary>
        /// Gets the secondary path to the video file.
        /// </summary>
        public string Path => path;
        /// <summary>
        /// Gets the video player to use.
        /// </summary>
        public string Player => player;
        /// <summary>
        /// Determines whether to show the playback controls.
        /// </summary>
        public bool ShowControls => showControls;
        /// <summary>
        /// Gets the video's timing on the layer.
        /// </summary>
        public float LayerTiming => layerTiming;
        /// <summary>
        /// Indicates whether the video size should reflect the actual video size.
        /// </summary>
        public string VideoMode => videoMode;
        /// <summary>
        /// Gets the length of the video in milliseconds.
        /// </summary>
        public int MovieDuration => movieDuration;
        /// <summary>
        /// Gets the video's position and width and height.
        /// </summary>
        public Rectangle Position => position;
        /// <summary>
        /// Determines whether the video file was compressed using the Storyline 360
        /// video compression algorithm.
        /// </summary>
        public bool CompressedOnInsert => compressedOnInsert;
        /// <summary>
        /// Determines whether the course video compression is being applied to the
        /// course videos when the project is published.
        /// </summary>
        public bool CompressOnPublish => compressOnPublish;
        /// <summary>
        /// Gets the alternative text.
        /// </summary>
        public string AltText => altText;

        public VideoObjectInfo(XmlNode videoObjectNode)
        {
            id = XmlParser.ParseChildNodeAsString(videoObjectNode, "Id");
            containerType = XmlParser.ParseChildNodeAsString(videoObjectNode, "ContainerType");
            videoSourceType = XmlParser.ParseChildNodeAsString(videoObjectNode, "VideoSourceType");
            videoTitle = XmlParser.ParseChildNodeAsString(videoObjectNode, "VideoTitle");
            thumbnailPlaceholder = XmlParser.ParseChildNodeAsBool(videoObjectNode, "ThumbnailPlaceholder");
            // OriginalPath and Path are read only when their nodes exist and otherwise stay null.
            // The other strings are read whether or not their nodes are there.
            if (XmlHelper.GetChildNode(videoObjectNode, "OriginalPath") != null)
            {
                originalPath = XmlParser.ParseChildNodeAsString(videoObjectNode, "OriginalPath");
            }
            sourcePath = XmlParser.ParseChildNodeAsString(videoObjectNode, "SourcePath");
            if (XmlHelper.GetChildNode(videoObjectNode, "Path") != null)
            {
                path = XmlParser.ParseChildNodeAsString(videoObjectNode, "Path");
            }
            player = XmlParser.ParseChildNodeAsString(videoObjectNode, "Player");
            showControls = XmlParser.ParseChildNodeAsBool(videoObjectNode, "ShowControls");
            layerTiming = XmlParser.ParseChildNodeAsFloat(videoObjectNode, "LayerTiming");
            videoMode = XmlParser.ParseChildNodeAsString(videoObjectNode, "VideoMode");
            movieDuration = XmlParser.ParseChildNodeAsInt(videoObjectNode, "MovieDuration");
            compressedOnInsert = XmlParser.ParseChildNodeAsBool(videoObjectNode, "CompressedOnInsert");
            compressOnPublish = XmlParser.ParseChildNodeAsBool(videoObjectNode, "CompressOnPublish");
            altText = XmlParser.ParseChildNodeAsString(videoObjectNode, "AlternativeText");
            // The Position node supplies integer x, y, width and height for the Rectangle, in that
            // order.
            var positionNode = XmlHelper.GetChildNode(videoObjectNode, "Position");
            position = new Rectangle(
                XmlParser.ParseChildNodeAsInt(positionNode, "x"),
                XmlParser.ParseChildNodeAsInt(positionNode, "y"),
                XmlParser.ParseChildNodeAsInt(positionNode, "width"),
                XmlParser.ParseChildNodeAsInt(positionNode, "height"));
        }
    }
}
