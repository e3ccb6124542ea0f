/*
 * Reads a picture shape's size, auto-shape type, brightness, contrast, background transparency and
 * four crop edges from child elements of a shape node. All values are parsed once in the
 * constructor and exposed read-only. RendererType maps the stored auto-shape type through
 * PowerPointTypeConverter each time it is read.
 */
using System;
using System.Drawing.Imaging;
using System.Xml;

namespace ElbeLia.Import.PowerPoint.ObjectModel
{
    internal sealed class PictureInfo
    {
        public Single Width { get; private set; }
        public Single Height { get; private set; }

        public MsoAutoShapeType MsoAutoShapeType { get; private set; }
        public Type RendererType
        {
            get { return PowerPointTypeConverter.GetRendererTypeFromOfficeAutoShapeType(MsoAutoShapeType); }
        }

        public Int32 Brightness { get; private set; }
        public Int32 Contrast { get; private set; }

        public Boolean TransparentBackground { get; private set; }

        public Single CropTop { get; private set; }
        public Single CropBottom { get; private set; }
        public Single CropLeft { get; private set; }
        public Single CropRight { get; private set; }

        public Boolean Cropped
        {
            // A picture counts as cropped when any one of the four edges is nonzero, and negative
            // values count as well.
            get { return CropLeft != 0f || CropTop != 0f || CropBottom != 0f || CropRight != 0f; }
        }

        public PictureInfo(XmlNode shapeNode)
        {
            Width = XmlParser.ParseChildNodeAsFloat(shapeNode, "Width");
            Height = XmlParser.ParseChildNodeAsFloat(shapeNode, "Height");
            // The parsed integer is cast directly, so any number, whether or not the enum lists
            // it, reaches RendererType's mapping.
            MsoAutoShapeType = (MsoAutoShapeType)XmlParser.ParseChildNodeAsInt(shapeNode, "AutoShapeType");
            Brightness = XmlParser.ParseChildNodeAsInt(shapeNode, "Brightness");
            Contrast = XmlParser.ParseChildNodeAsInt(shapeNode, "Contrast");
            TransparentBackground = XmlParser.ParseChildNodeAsBool(shapeNode, "TransparentBackground");
            CropTop = XmlParser.ParseChildNodeAsFloat(shapeNode, "CropTop");
            CropBottom = XmlParser.ParseChildNodeAsFloat(shapeNode, "CropBottom");
            CropLeft = XmlParser.ParseChildNodeAsFloat(shapeNode, "CropLeft");
            CropRight = XmlParser.ParseChildNodeAsFloat(shapeNode, "CropRight");
        }
    }
}
