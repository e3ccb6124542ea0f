/*
 * Reads a picture fill element: dpi, rotate flag, the blip image, an optional source crop, an
 * optional stretch rectangle and optional tiling. The parts are created only through
 * FromPictureFillNode. The public properties expose the image path, transparency and the tiling
 * values. Those values are read straight from the nested info objects.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Xml;
using Zaldaren.Enums;

namespace ElbeLia.Import.PowerPoint.OpenXml
{
    internal sealed class PictureFillInfoEx : FillInfoEx
    {
        public override FillType FillType => FillType.Picture;

        private PictureInfoEx PictureInfo { get; set; }

        private RelativeRectangleInfo SourceRectangle { get; set; }

        private RelativeRectangleInfo StretchRectangle { get; set; }

        private TileInfo TileInfo { get; set; }

        /// <summary>
        /// A missing dpi attribute is stored as 0.
        /// </summary>
        private uint Dpi { get; set; }

        public bool RotateWithShape { get; private set; }

        public string ImagePath => PictureInfo.ImagePath;

        /// <summary>
        /// Tile is true only when an a:tile child was present. Alignment, offsets, scales and
        /// MirrorType dereference TileInfo, so callers should check Tile before reading them.
        /// </summary>
        public bool Tile => TileInfo != null;

        public ContentAlignment Alignment => TileInfo.Alignment;

        public float OffsetX => TileInfo.OffsetX;

        public float OffsetY => TileInfo.OffsetY;

        public float ScaleX => TileInfo.ScaleX;

        public float ScaleY => TileInfo.ScaleY;

        public WrapMode MirrorType => TileInfo.MirrorType;

        /// <summary>
        /// ImagePath and Transparency read PictureInfo, which is only set when an a:blip child
        /// exists.
        /// </summary>
        public int Transparency => PictureInfo.Transparency;

        /// <summary>
        /// imagePath is passed through to PictureInfoEx together with the blip node.
        /// </summary>
        private PictureFillInfoEx(XmlNode pictureFillNode, XmlNamespaceManager xmlNamespaceManager, string imagePath)
        {
            Dpi = XmlParser.ParseAttributeAsUInt(pictureFillNode, "dpi", 0u);
            // Picture fills default rotWithShape to false, unlike outer shadows.
            RotateWithShape = XmlParser.ParseAttributeAsBool(pictureFillNode, "rotWithShape", false);
            XmlNode pictureNode = pictureFillNode.SelectSingleNode("a:blip", xmlNamespaceManager);
            if (pictureNode != null)
            {
                PictureInfo = new PictureInfoEx(pictureNode, xmlNamespaceManager, imagePath);
            }
            // srcRect, stretch/fillRect and tile are each optional. An absent element leaves its
            // property null rather than filling in a default rectangle.
            XmlNode sourceRectNode = pictureFillNode.SelectSingleNode("a:srcRect", xmlNamespaceManager);
            if (sourceRectNode != null)
            {
                SourceRectangle = new RelativeRectangleInfo(sourceRectNode);
            }
            XmlNode stretchNode = pictureFillNode.SelectSingleNode("a:stretch", xmlNamespaceManager);
            if (stretchNode != null)
            {
                XmlNode fillRectNode = stretchNode.SelectSingleNode("a:fillRect", xmlNamespaceManager);
                if (fillRectNode != null)
                {
                    StretchRectangle = new RelativeRectangleInfo(fillRectNode);
                }
            }
            XmlNode tileNode = pictureFillNode.SelectSingleNode("a:tile", xmlNamespaceManager);
            if (tileNode != null)
            {
                TileInfo = new TileInfo(tileNode, xmlNamespaceManager);
            }
        }

        public static PictureFillInfoEx FromPictureFillNode(XmlNode pictureFillNode, XmlNamespaceManager namespaceManager, string imagePath)
        {
            return new PictureFillInfoEx(pictureFillNode, namespaceManager, imagePath);
        }
    }
}
