using System;
using DocumentFormat.OpenXml.Drawing;
using DocumentFormat.OpenXml.Packaging;
using Zaldaren.Design;
using Zaldaren.Enums;
using ElbeLia.Import.PowerPoint.Colors;
using ElbeLia.Import.PowerPoint.Media;
using ElbeLia.Import.PowerPoint.OpenXml;

namespace ElbeLia.Import.PowerPoint.Fills;

/// <summary>
/// A picture fill (a:blipFill or p:blipFill): the picture, stored as PNG by the media store, with
/// its crop (srcRect), stretch rectangle (fillRect) or tiling.
/// </summary>
internal sealed class PictureFillImport : FillImport
{
    /// <summary>
    /// Reads the fill and stores its picture through the media store.
    /// </summary>
    public static PictureFillImport CreateWithPicture(BlipFilllike blipFilllike, OpenXmlPart parentPart, MediaStore mediaStore)
    {
        if (blipFilllike == null)
        {
            throw new ArgumentNullException(nameof(blipFilllike));
        }

        PictureImport pictureImport = null;
        if (blipFilllike.Blip is { } blip)
        {
            pictureImport = new PictureImport(blip, mediaStore.PngPathFromBlip(parentPart, blip));
        }
        return new PictureFillImport(blipFilllike, pictureImport);
    }

    /// <summary>
    /// Reads the fill's settings only; no picture is stored (bounds need just the crop).
    /// </summary>
    public static PictureFillImport CreateMetadataOnly(BlipFilllike blipFilllike)
    {
        if (blipFilllike == null)
        {
            throw new ArgumentNullException(nameof(blipFilllike));
        }
        return new PictureFillImport(blipFilllike, null);
    }

    private PictureFillImport(BlipFilllike blipFilllike, PictureImport pictureImport)
    {
        PictureImport = pictureImport;
        RotateWithShape = blipFilllike.RotateWithShape ?? false;
        SourceRectangle = blipFilllike.SourceRectangle is { } sourceRectangle ? new RelativeRectangleImport(sourceRectangle) : null;
        if (blipFilllike.BlipFill.GetFirstChild<Stretch>()?.FillRectangle is { } fillRectangle)
        {
            StretchRectangle = new RelativeRectangleImport(fillRectangle);
        }
        if (blipFilllike.BlipFill.GetFirstChild<Tile>() is { } tile)
        {
            TileImport = new TileImport(tile);
        }
    }

    private PictureFillImport(PictureFillImport other, PictureImport pictureImport)
    {
        PictureImport = pictureImport;
        RotateWithShape = other.RotateWithShape;
        SourceRectangle = other.SourceRectangle;
        StretchRectangle = other.StretchRectangle;
        TileImport = other.TileImport;
    }

    public PictureImport PictureImport { get; }
    public string PngPath => PictureImport?.PngPath;
    public int Transparency => PictureImport?.Transparency ?? 0;
    public bool RotateWithShape { get; }
    public RelativeRectangleImport SourceRectangle { get; }
    public RelativeRectangleImport StretchRectangle { get; }
    public TileImport TileImport { get; }
    public bool Tile => TileImport != null;

    public override FillType FillType => FillType.Picture;
    public override bool HasColorPlaceholder => PictureImport?.HasColorPlaceholder ?? false;

    public override FillImport ReplaceColorPlaceholder(ColorImport replaceColorImport) =>
        HasColorPlaceholder ? new PictureFillImport(this, PictureImport.ReplaceColorPlaceholder(replaceColorImport)) : this;

    /// <summary>
    /// A picture covers what lies beneath it, so there is nothing to blend.
    /// </summary>
    public override FillImport BlendAsTop(ColorMapImport colorMapImport, ISlideBase slideBase, ColorImport bottomColorImport) => this;
}
