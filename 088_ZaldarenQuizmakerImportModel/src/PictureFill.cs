/*
 * Copies a picture fill found under an appearance object: its tiling, offsets, scale, mirroring,
 * alignment, transparency, image adjustments, recolour and blend settings. The image itself
 * becomes an Asset extracted into tempFolder, and the recolour and blend colours become ThemeColor
 * values resolved against the slide. Matches decides whether two picture fills are equivalent.
 */
using System.Drawing;
using System;

namespace Zaldaren.QuizmakerImport.Model;

[Serializable]
public sealed class PictureFill : ImportBase
{
    public PictureFill(object appearance, string tempFolder, object slide)
    {
        // The constructor receives the appearance, not the fill itself, and appearance must expose
        // a non-null PictureFill.
        object? pictureFill = GetProperty<object>(appearance, "PictureFill");

        this.Tile = GetProperty<bool>(pictureFill, "Tile");
        this.SourceRectangle = GetProperty<RectangleF>(pictureFill, "SourceRectangle");
        this.OffsetLeft = GetProperty<float>(pictureFill, "OffsetLeft");
        this.OffsetRight = GetProperty<float>(pictureFill, "OffsetRight");
        this.OffsetTop = GetProperty<float>(pictureFill, "OffsetTop");
        this.OffsetBottom = GetProperty<float>(pictureFill, "OffsetBottom");
        this.Transparency = GetProperty<int>(pictureFill, "Transparency");
        this.OffsetX = GetProperty<float>(pictureFill, "OffsetX");
        this.OffsetY = GetProperty<float>(pictureFill, "OffsetY");
        this.ScaleX = GetProperty<float>(pictureFill, "ScaleX");
        this.ScaleY = GetProperty<float>(pictureFill, "ScaleY");
        this.MirrorType = GetProperty<int>(pictureFill, "MirrorType");
        this.Alignment = GetProperty<int>(pictureFill, "Alignment");
        this.RotateWithShape = GetProperty<bool>(pictureFill, "RotateWithShape");
        this.Asset = new Asset(GetProperty<object>(pictureFill, "Asset"), tempFolder);
        this.Brightness = GetProperty<int>(pictureFill, "Brightness");
        this.BrightnessLevel = GetProperty<float>(pictureFill, "BrightnessLevel");
        this.Contrast = GetProperty<int>(pictureFill, "Contrast");
        this.ContrastLevel = GetProperty<float>(pictureFill, "ContrastLevel");
        this.Recolor = GetProperty<int>(pictureFill, "Recolor");
        this.RecolorVariation = new ThemeColor(GetProperty<object>(pictureFill, "RecolorVariation"), slide);
        this.RecolorType = GetProperty<int>(pictureFill, "RecolorType");
        this.BlendMode = GetProperty<int>(pictureFill, "BlendMode");
        this.BlendColor = new ThemeColor(GetProperty<object>(pictureFill, "BlendColor"), slide);
    }

    public int Alignment { get; private set; }
    public Asset Asset { get; private set; }
    public int MirrorType { get; private set; }
    public float OffsetBottom { get; private set; }
    public float OffsetLeft { get; private set; }
    public float OffsetRight { get; private set; }
    public float OffsetTop { get; private set; }
    public float OffsetX { get; private set; }
    public float OffsetY { get; private set; }
    public bool RotateWithShape { get; private set; }
    public float ScaleX { get; private set; }
    public float ScaleY { get; private set; }
    public bool Tile { get; private set; }
    public int Transparency { get; private set; }
    public RectangleF SourceRectangle { get; private set; }

    public int Brightness { get; private set; }
    public float BrightnessLevel { get; private set; }
    public int Contrast { get; private set; }
    public float ContrastLevel { get; private set; }
    public int Recolor { get; private set; }
    public ThemeColor RecolorVariation { get; private set; }
    public int RecolorType { get; private set; }
    public int BlendMode { get; private set; }
    public ThemeColor BlendColor { get; private set; }

    /// <summary>
    /// Tile, the offsets, transparency, scale, mirroring, alignment and rotation flag must be
    /// exactly equal, with exact equality for the float fields, before the assets are compared.
    /// </summary>
    internal bool Matches(PictureFill pictureFill2)
    {
        if (this.Tile != pictureFill2.Tile ||
            this.OffsetLeft != pictureFill2.OffsetLeft ||
            this.OffsetRight != pictureFill2.OffsetRight ||
            this.OffsetTop != pictureFill2.OffsetTop ||
            this.OffsetBottom != pictureFill2.OffsetBottom ||
            this.Transparency != pictureFill2.Transparency ||
            this.OffsetX != pictureFill2.OffsetX ||
            this.OffsetY != pictureFill2.OffsetY ||
            this.ScaleX != pictureFill2.ScaleX ||
            this.ScaleY != pictureFill2.ScaleY ||
            this.MirrorType != pictureFill2.MirrorType ||
            this.Alignment != pictureFill2.Alignment ||
            this.RotateWithShape != pictureFill2.RotateWithShape)
        {
            return false;
        }
        // The final check delegates to Asset.Matches. SourceRectangle, brightness, contrast,
        // recolour and blend values are not compared, so two fills that differ only in those
        // values still match.
        return this.Asset.Matches(pictureFill2.Asset);
    }
}
