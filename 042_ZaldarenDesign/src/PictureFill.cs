using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Drawing;
using Zaldaren.Enums;
using Zaldaren.Runtime;
using Zaldaren.Runtime.Serialization;

namespace Zaldaren.Design;

/// <summary>
/// Picture fill of an appearance: an image asset (or an image set directly) stretched or tiled over
/// the shape, with its offsets, scale, alignment, mirroring, transparency and picture format.
/// </summary>
[Serializable]
public sealed class PictureFill : AppearanceExtenderProvider, IPictureFill
{
    private Guid assetGuid;
    private IAsset? asset;
    private Image? image;
    private bool tile;
    private float offsetX, offsetY, offsetLeft, offsetTop, offsetRight, offsetBottom;
    private float scaleX = 100, scaleY = 100;
    private ContentAlignment alignment = ContentAlignment.TopLeft;
    private WrapMode mirrorType = WrapMode.Tile;
    private RectangleF sourceRectangle;
    private int transparency;
    private bool rotateWithShape = true;
    private float opacity = 1;
    private PictureContrast contrast;
    private float contrastLevel;
    private PictureBrightness brightness;
    private float brightnessLevel;
    private PictureRecolor recolor;
    private ThemeColor recolorVariation;
    private BlendMode blendMode;
    private ThemeColor blendColor;

    public PictureFill()
    {
    }

    public PictureFill(IAppearance appearance) : base(appearance)
    {
    }

    public PictureFill(PictureFill other, CopyOptions copyOptions) : base(other, copyOptions) => CopyFrom(other);

    public PictureFill(XElement xelement, IXContext context) : base(xelement, context)
    {
    }

    internal PictureFill(SerializationInfo info, StreamingContext context) : base(info, context)
    {
    }

    public Guid AssetGuid => asset?.Guid ?? assetGuid;

    public IAsset Asset
    {
        get => asset ??= assetGuid == Guid.Empty ? null : Appearance?.Assets?.FindAsset(assetGuid);
        set
        {
            Changing(AppearanceProp.PictureFill, asset, value);
            asset = value;
            assetGuid = value?.Guid ?? Guid.Empty;
            Change();
        }
    }

    public Image Image
    {
        set
        {
            image = value;
            Change();
        }
    }

    public bool Tile { get => tile; set => Set(ref tile, value); }
    public float OffsetX { get => offsetX; set => Set(ref offsetX, value); }
    public float OffsetY { get => offsetY; set => Set(ref offsetY, value); }
    public float ScaleX { get => scaleX; set => Set(ref scaleX, value); }
    public float ScaleY { get => scaleY; set => Set(ref scaleY, value); }
    public float OffsetLeft { get => offsetLeft; set => Set(ref offsetLeft, value); }
    public float OffsetTop { get => offsetTop; set => Set(ref offsetTop, value); }
    public float OffsetRight { get => offsetRight; set => Set(ref offsetRight, value); }
    public float OffsetBottom { get => offsetBottom; set => Set(ref offsetBottom, value); }
    public ContentAlignment Alignment { get => alignment; set => Set(ref alignment, value); }
    public WrapMode MirrorType { get => mirrorType; set => Set(ref mirrorType, value); }
    public RectangleF SourceRectangle { get => sourceRectangle; set => Set(ref sourceRectangle, value); }
    public int Transparency { get => transparency; set => Set(ref transparency, value); }
    public bool RotateWithShape { get => rotateWithShape; set => Set(ref rotateWithShape, value); }
    public float Opacity { get => opacity; set => Set(ref opacity, value); }
    public PictureContrast Contrast { get => contrast; set => Set(ref contrast, value); }
    public float ContrastLevel { get => contrastLevel; set => Set(ref contrastLevel, value); }
    public PictureBrightness Brightness { get => brightness; set => Set(ref brightness, value); }
    public float BrightnessLevel { get => brightnessLevel; set => Set(ref brightnessLevel, value); }
    // Default is "not set" (the file leaves the attribute out): the picture is not recoloured / blends normally.
    public PictureRecolor Recolor { get => recolor == PictureRecolor.Default ? PictureRecolor.None : recolor; set => Set(ref recolor, value); }
    public ThemeColor RecolorVariation { get => recolorVariation; set => Set(ref recolorVariation, value); }
    public PictureRecolorType RecolorType => recolorVariation.IsEmpty ? PictureRecolorType.None : PictureRecolorType.Color;
    public BlendMode BlendMode { get => blendMode == BlendMode.Default ? BlendMode.Normal : blendMode; set => Set(ref blendMode, value); }
    public ThemeColor BlendColor { get => blendColor; set => Set(ref blendColor, value); }

    /// <summary>
    /// The bounds of the image itself, from the set image or else the asset's image; empty when
    /// there is none.
    /// </summary>
    public RectangleF ImageBounds
    {
        get
        {
            if (image != null)
            {
                return new RectangleF(PointF.Empty, image.Size);
            }

            using var container = Asset?.GetImage();
            return container?.Image == null ? RectangleF.Empty : new RectangleF(PointF.Empty, container.Image.Size);
        }
    }

    private void Set<T>(ref T field, T value)
    {
        if (!Equals(field, value))
        {
            Changing(AppearanceProp.PictureFill, field, value);
            field = value;
            Change();
        }
    }

    public IImageContainer GetImage() =>
        image != null ? new ImageContainer((Image)image.Clone()) : Asset?.GetImage();

    public void CopyFrom(IPictureFill source)
    {
        if (source is PictureFill other)
        {
            assetGuid = other.assetGuid;
            asset = other.asset;
            image = other.image;
        }
        else
        {
            asset = source.Asset;
            assetGuid = source.AssetGuid;
        }

        tile = source.Tile;
        offsetX = source.OffsetX;
        offsetY = source.OffsetY;
        scaleX = source.ScaleX;
        scaleY = source.ScaleY;
        offsetLeft = source.OffsetLeft;
        offsetTop = source.OffsetTop;
        offsetRight = source.OffsetRight;
        offsetBottom = source.OffsetBottom;
        alignment = source.Alignment;
        mirrorType = source.MirrorType;
        sourceRectangle = source.SourceRectangle;
        transparency = source.Transparency;
        rotateWithShape = source.RotateWithShape;
        opacity = source.Opacity;
        contrast = source.Contrast;
        contrastLevel = source.ContrastLevel;
        brightness = source.Brightness;
        brightnessLevel = source.BrightnessLevel;
        recolor = source.Recolor;
        recolorVariation = source.RecolorVariation;
        blendMode = source.BlendMode;
        blendColor = source.BlendColor;
    }

    public override void Reset()
    {
        CopyFrom(new PictureFill());
    }

    public override XElement CreateXElement(IXWriter writer, XName? name = null)
    {
        var element = new XElement(name ?? "picFill");
        WriteToElement(writer, element, name ?? "picFill");
        return element;
    }

    public void WriteToElement(IXWriter writer, XElement element, XName name)
    {
        element.Add(
            new XAttribute("asset", AssetGuid),
            new XAttribute("tile", tile),
            new XAttribute("offX", offsetX),
            new XAttribute("offY", offsetY),
            new XAttribute("scaleX", scaleX),
            new XAttribute("scaleY", scaleY),
            new XAttribute("l", offsetLeft),
            new XAttribute("t", offsetTop),
            new XAttribute("r", offsetRight),
            new XAttribute("b", offsetBottom),
            new XAttribute("align", alignment),
            new XAttribute("mirror", mirrorType),
            new XAttribute("src", $"{sourceRectangle.X},{sourceRectangle.Y},{sourceRectangle.Width},{sourceRectangle.Height}"),
            new XAttribute("transparency", transparency),
            new XAttribute("rotWithShape", rotateWithShape),
            new XAttribute("opacity", opacity),
            new XAttribute("contrast", contrast),
            new XAttribute("contrastLevel", contrastLevel),
            new XAttribute("brightness", brightness),
            new XAttribute("brightnessLevel", brightnessLevel),
            new XAttribute("recolor", recolor),
            new XAttribute("blendMode", blendMode),
            recolorVariation.CreateXElement(writer, "recolorClr"),
            blendColor.CreateXElement(writer, "blendClr"));
    }

    internal override void ReadXElement(XElement xelement, IXContext context)
    {
        base.ReadXElement(xelement, context);
        ReadFromElement(xelement, context);
    }

    public void ReadFromElement(XElement element, IXContext context)
    {
        assetGuid = (Guid?)element.Attribute("asset") ?? Guid.Empty;
        asset = null;
        tile = (bool?)element.Attribute("tile") ?? false;
        offsetX = (float?)element.Attribute("offX") ?? 0;
        offsetY = (float?)element.Attribute("offY") ?? 0;
        scaleX = (float?)element.Attribute("scaleX") ?? 100;
        scaleY = (float?)element.Attribute("scaleY") ?? 100;
        offsetLeft = (float?)element.Attribute("l") ?? 0;
        offsetTop = (float?)element.Attribute("t") ?? 0;
        offsetRight = (float?)element.Attribute("r") ?? 0;
        offsetBottom = (float?)element.Attribute("b") ?? 0;
        alignment = element.Attribute("align") is { } a ? (ContentAlignment)Enum.Parse(typeof(ContentAlignment), a.Value) : ContentAlignment.TopLeft;
        mirrorType = element.Attribute("mirror") is { } m ? (WrapMode)Enum.Parse(typeof(WrapMode), m.Value) : WrapMode.Tile;
        var src = ((string?)element.Attribute("src"))?.Split(',');
        sourceRectangle = src?.Length == 4
            ? new RectangleF(float.Parse(src[0]), float.Parse(src[1]), float.Parse(src[2]), float.Parse(src[3]))
            : RectangleF.Empty;
        transparency = (int?)element.Attribute("transparency") ?? 0;
        rotateWithShape = (bool?)element.Attribute("rotWithShape") ?? true;
        opacity = (float?)element.Attribute("opacity") ?? 1;
        contrast = element.Attribute<PictureContrast>("contrast");
        contrastLevel = (float?)element.Attribute("contrastLevel") ?? 0;
        brightness = element.Attribute<PictureBrightness>("brightness");
        brightnessLevel = (float?)element.Attribute("brightnessLevel") ?? 0;
        recolor = element.Attribute<PictureRecolor>("recolor");
        blendMode = element.Attribute<BlendMode>("blendMode");
        recolorVariation = element.Element("recolorClr") is { } rc ? new ThemeColor(rc, context) : ThemeColor.Empty;
        blendColor = element.Element("blendClr") is { } bc ? new ThemeColor(bc, context) : ThemeColor.Empty;
    }

    public override void GetObjectData(SerializationInfo info, StreamingContext context)
    {
        base.GetObjectData(info, context);
        info.AddValue("assetguid", AssetGuid);
        info.AddValue("tile", tile);
        info.AddValue("offsetx", offsetX);
        info.AddValue("offsety", offsetY);
        info.AddValue("scalex", scaleX);
        info.AddValue("scaley", scaleY);
        info.AddValue("offsetleft", offsetLeft);
        info.AddValue("offsettop", offsetTop);
        info.AddValue("offsetright", offsetRight);
        info.AddValue("offsetbottom", offsetBottom);
        info.AddValue("alignment", alignment);
        info.AddValue("mirrortype", mirrorType);
        info.AddValue("sourcerectangle", sourceRectangle);
        info.AddValue("transparency", transparency);
        info.AddValue("rotatewithshape", rotateWithShape);
        info.AddValue("opacity", opacity);
        info.AddValue("contrast", contrast);
        info.AddValue("contrastlevel", contrastLevel);
        info.AddValue("brightness", brightness);
        info.AddValue("brightnesslevel", brightnessLevel);
        info.AddValue("recolor", recolor);
        info.AddValue("recolorvariation", recolorVariation);
        info.AddValue("blendmode", blendMode);
        info.AddValue("blendcolor", blendColor);
    }

    public override void SetObjectData(SerializationInfo info, StreamingContext context)
    {
        base.SetObjectData(info, context);
        var guid = info.GetValue("assetguid", assetGuid);
        if (guid != assetGuid)
        {
            assetGuid = guid;
            asset = null;
        }
        tile = info.GetBoolean("tile", tile);
        offsetX = info.GetSingle("offsetx", offsetX);
        offsetY = info.GetSingle("offsety", offsetY);
        scaleX = info.GetSingle("scalex", scaleX);
        scaleY = info.GetSingle("scaley", scaleY);
        offsetLeft = info.GetSingle("offsetleft", offsetLeft);
        offsetTop = info.GetSingle("offsettop", offsetTop);
        offsetRight = info.GetSingle("offsetright", offsetRight);
        offsetBottom = info.GetSingle("offsetbottom", offsetBottom);
        alignment = info.GetValue("alignment", alignment);
        mirrorType = info.GetValue("mirrortype", mirrorType);
        sourceRectangle = info.GetValue("sourcerectangle", sourceRectangle);
        transparency = info.GetInt32("transparency", transparency);
        rotateWithShape = info.GetBoolean("rotatewithshape", rotateWithShape);
        opacity = info.GetSingle("opacity", opacity);
        contrast = info.GetValue("contrast", contrast);
        contrastLevel = info.GetSingle("contrastlevel", contrastLevel);
        brightness = info.GetValue("brightness", brightness);
        brightnessLevel = info.GetSingle("brightnesslevel", brightnessLevel);
        recolor = info.GetValue("recolor", recolor);
        recolorVariation = info.GetValue("recolorvariation", recolorVariation);
        blendMode = info.GetValue("blendmode", blendMode);
        blendColor = info.GetValue("blendcolor", blendColor);
    }

    /// <summary>
    /// The colour matrix of a picture format's corrections, applied in this order: brightness (the
    /// level in percent added to red, green and blue, as ApplyCorrections does), contrast
    /// (1 + level/100 about mid-grey) and recolor (see AppearancePainter.GetColorMatrix, the
    /// variation colour for a custom recolor, the recolor's theme colour otherwise). Null when the
    /// format changes no colour.
    /// </summary>
    internal static System.Drawing.Imaging.ColorMatrix? GetCorrectionMatrix(IPictureFormat? format, Zaldaren.Drawing.Theme.DrawingTheme? drawingTheme)
    {
        if (format is null)
            return null;

        System.Drawing.Imaging.ColorMatrix? result = null;
        if (format.BrightnessLevel != 0)
        {
            var offset = format.BrightnessLevel / 100f;
            result = new System.Drawing.Imaging.ColorMatrix(new[]
            {
                new float[] { 1, 0, 0, 0, 0 },
                new float[] { 0, 1, 0, 0, 0 },
                new float[] { 0, 0, 1, 0, 0 },
                new float[] { 0, 0, 0, 1, 0 },
                new float[] { offset, offset, offset, 0, 1 }
            });
        }

        if (format.ContrastLevel != 0)
        {
            var multiplier = 1f + (format.ContrastLevel / 100f);
            var offset = (1f - multiplier) / 2f;
            var contrastMatrix = new System.Drawing.Imaging.ColorMatrix(new[]
            {
                new float[] { multiplier, 0, 0, 0, 0 },
                new float[] { 0, multiplier, 0, 0, 0 },
                new float[] { 0, 0, multiplier, 0, 0 },
                new float[] { 0, 0, 0, 1, 0 },
                new float[] { offset, offset, offset, 0, 1 }
            });
            // Row vectors: the matrix applied first stands on the left of the product.
            result = result is null ? contrastMatrix : AppearancePainter.Multiply(result, contrastMatrix);
        }

        if (format.Recolor is not (PictureRecolor.Default or PictureRecolor.None))
        {
            var attribute = PictureRecolorAttribute.GetPictureRecolor(format.Recolor);
            var themeColor = format.Recolor == PictureRecolor.Custom || attribute is null ? format.RecolorVariation : attribute.GetColor();
            var color = drawingTheme is null ? Color.Empty : themeColor.ToColor(drawingTheme);
            var recolorMatrix = AppearancePainter.GetColorMatrix(format.Recolor, color, attribute?.Type ?? format.RecolorType);
            if (recolorMatrix is not null)
                result = result is null ? recolorMatrix : AppearancePainter.Multiply(result, recolorMatrix);
        }

        return result;
    }

    /// <summary>
    /// Applies the picture format's corrections to the pixels (see GetCorrectionMatrix), then its
    /// opacity (a percentage) times the alpha given (0 to 1), where that is below full.
    /// </summary>
    public static void ApplyCorrections(Zaldaren.Drawing.Imaging.PaintState paintState, Zaldaren.Drawing.Theme.DrawingTheme? drawingTheme,
        Zaldaren.Drawing.Imaging.BitmapPrimitive buffer, IPictureFormat? format, float? alpha = null)
    {
        var matrix = GetCorrectionMatrix(format, drawingTheme);
        if (matrix is not null)
            buffer.ColorTwist(matrix);

        var opacity = (format?.Opacity ?? 100f) / 100f * (alpha ?? 1f);
        if (opacity < 1f)
            buffer.AlphaPremul((byte)(255 * Math.Max(0f, opacity)));
    }

    /// <summary>
    /// Draws the source rectangle of the image into the destination rectangle with the picture
    /// format's corrections and opacity, times alpha (a percentage); pixels within 10 of the colour
    /// key on every channel are left out. A negative destination width or height flips the image.
    /// clampNonTile keeps the edge pixels from blending with the wrapped-around opposite edge.
    /// noCache and processBounds (the size the image is shown at) leave the drawing as it is.
    /// </summary>
    public static void Paint(Graphics graphics, IPictureFormat? format, Image image, RectangleF destRect, RectangleF srcRect,
        RectangleF processBounds, Zaldaren.Drawing.Theme.DrawingTheme? drawingTheme, Color colorKey, bool noCache, bool clampNonTile,
        Zaldaren.Drawing.Imaging.PaintLayerEventArgs? e, int alpha = 100)
    {
        if (image is null)
            return;

        using var attributes = new System.Drawing.Imaging.ImageAttributes();
        var matrix = GetCorrectionMatrix(format, drawingTheme ?? e?.DrawingTheme)
                     ?? new System.Drawing.Imaging.ColorMatrix();
        matrix.Matrix33 *= (format?.Opacity ?? 100f) / 100f * alpha / 100f;
        attributes.SetColorMatrix(matrix);

        if (!colorKey.IsEmpty)
        {
            var lower = Color.FromArgb(Math.Max(0, colorKey.A - 10), Math.Max(0, colorKey.R - 10), Math.Max(0, colorKey.G - 10), Math.Max(0, colorKey.B - 10));
            var upper = Color.FromArgb(Math.Min(255, colorKey.A + 10), Math.Min(255, colorKey.R + 10), Math.Min(255, colorKey.G + 10), Math.Min(255, colorKey.B + 10));
            attributes.SetColorKey(lower, upper);
        }

        if (clampNonTile)
            attributes.SetWrapMode(WrapMode.TileFlipXY);

        var destination = new[]
        {
            destRect.Location,
            new PointF(destRect.Right, destRect.Top),
            new PointF(destRect.Left, destRect.Bottom)
        };
        graphics.DrawImage(image, destination, srcRect, GraphicsUnit.Pixel, attributes);
    }
}
