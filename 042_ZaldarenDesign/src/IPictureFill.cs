/*
 * Picture fill built on IPictureFormat: an asset with its Guid, tiling, offsets and scales, edge
 * offsets, alignment, mirror wrap mode, source rectangle, transparency and a rotate-with-shape
 * flag. It can copy from another fill, return its image container and write itself to or read
 * itself from an XElement.
 */
using Zaldaren.Model;
using Zaldaren.Runtime.Serialization;
using System.Drawing.Drawing2D;
using System.Xml.Linq;
using System;
using System.Drawing;

namespace Zaldaren.Design;

public interface IPictureFill : IPictureFormat, IAssignData, IXElementCreator
{
    #region properties
    Guid AssetGuid { get; }

    IAsset Asset { get; set; }

    bool Tile { get; set; }

    float OffsetX { get; set; }

    float OffsetY { get; set; }

    float ScaleX { get; set; }

    float ScaleY { get; set; }

    float OffsetLeft { get; set; }

    float OffsetTop { get; set; }

    float OffsetRight { get; set; }

    float OffsetBottom { get; set; }

    ContentAlignment Alignment { get; set; }

    WrapMode MirrorType { get; set; }

    RectangleF SourceRectangle { get; set; }

    int Transparency { get; set; }

    bool RotateWithShape { get; set; }

    /// <summary>
    /// Write-only; the interface has no getter for Image.
    /// </summary>
    Image Image { set; }

    RectangleF ImageBounds { get; }
    #endregion

    #region methods
    void CopyFrom(IPictureFill source);

    IImageContainer GetImage();

    void WriteToElement(IXWriter writer, XElement element, XName name);

    void ReadFromElement(XElement element, IXContext context);
    #endregion
}
