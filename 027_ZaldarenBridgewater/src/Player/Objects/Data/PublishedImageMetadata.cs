using System.Drawing;

namespace Zaldaren.Bridgewater.Player.Objects.Data
{
    /// <summary>
    /// Where an image was published and how large it is.
    /// </summary>
    public struct PublishedImageMetadata
    {
        public string Url { get; set; }

        public string Html5Url { get; set; }

        public Size ImageSize { get; set; }

        public eImageDataType DataType { get; set; }

        /// <summary>The published HTML5 file on disk.</summary>
        public string Html5Path { get; set; }

        /// <summary>The published mobile (iOS) file on disk.</summary>
        public string iOSPath { get; set; }

        public string AltText { get; set; }

        public bwLanguageTextReference AltTextRef { get; set; }

        /// <summary>The player's image asset: the image's urls, size and kind.</summary>
        public static bwAsset CreateAsset(PublishedImageMetadata metadata) =>
            new bwAsset(bwAssetType.Image)
            {
                Url = metadata.Url,
                Html5Url = metadata.Html5Url,
                Width = metadata.ImageSize.Width,
                Height = metadata.ImageSize.Height,
                ImageType = metadata.DataType,
            };
    }
}
