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
    }
}
