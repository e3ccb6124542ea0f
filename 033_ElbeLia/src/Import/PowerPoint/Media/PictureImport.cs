/*
 * Captures one blip's picture adjustments (alpha effects, grayscale, luminance, compression and
 * recolor) together with the stored PNG path, as an immutable snapshot. Only recolor can change
 * afterwards, and that is done by building a copy with a substituted placeholder colour.
 */
using System;
using ElbeLia.Import.PowerPoint.Colors;
using ElbeLia.Import.PowerPoint.OpenXml;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Drawing;

namespace ElbeLia.Import.PowerPoint.Media;

internal sealed class PictureImport
{
    #region Values

    private float? AlphaBiLevel { get; }

    private bool? AlphaCeiling { get; }

    private bool? AlphaFloor { get; }

    private ColorImport AlphaInverse { get; }

    private float? AlphaMod { get; }

    private float? AlphaModFix { get; }

    private float? AlphaReplace { get; }

    public bool Grayscale { get; }

    public PictureRecolorImport RecolorImport { get; }

    public float Brightness { get; }

    public float Contrast { get; }

    private BlipCompressionValues Compression { get; }

    public string PngPath { get; }

    /// <summary>
    /// Percent transparency derived from the fixed alpha modulation: a stored AlphaModFix of 0.75
    /// gives round((1 − 0.75) × 100) = 25. With no fixed modulation the picture is treated as fully
    /// opaque (0).
    /// </summary>
    public int Transparency
    {
        get
        {
            if (AlphaModFix is null)
            {
                return 0;
            }

            return (int)Math.Round((1.0f - AlphaModFix.Value) * 100);
        }
    }

    #endregion

    #region Constructors

    public PictureImport(Blip blip, string pngPath)
    {
        if (blip is null)
        {
            throw new ArgumentNullException(nameof(blip));
        }

        var @alphaBiLevel = blip.GetFirstChild<AlphaBiLevel>();
        if (alphaBiLevel != null)
        {
            // Missing numeric attributes fall back to neutral values: threshold 0, modulation 1,
            // replacement alpha 0.
            AlphaBiLevel = OpenXmlTypes.FloatFromPowerPointPercentage(alphaBiLevel.Threshold) ?? 0.0f;
        }

        // Always true or false after this constructor, never null, although the property type
        // allows null.
        AlphaCeiling = blip.GetFirstChild<AlphaCeiling>() != null;
        AlphaFloor = blip.GetFirstChild<AlphaFloor>() != null;

        var alphaInverse = blip.GetFirstChild<AlphaInverse>();
        if (alphaInverse != null)
        {
            AlphaInverse = ColorImport.FromColorChoiceElement(alphaInverse.FirstChild);
        }

        var alphaModulation = blip.GetFirstChild<AlphaModulation>();
        if (alphaModulation != null)
        {
            AlphaMod = OpenXmlTypes.FloatFromPowerPointPercentage(alphaModulation.Val) ?? 1.0f;
        }

        var alphaModulationFixed = blip.GetFirstChild<AlphaModulationFixed>();
        if (alphaModulationFixed != null)
        {
            AlphaModFix = OpenXmlTypes.FloatFromPowerPointPercentage(alphaModulationFixed.Amount) ?? 1.0f;
        }

        var alphaReplace = blip.GetFirstChild<AlphaReplace>();
        if (alphaReplace != null)
        {
            AlphaReplace = OpenXmlTypes.FloatFromPowerPointPercentage(alphaReplace.Alpha) ?? 0.0f;
        }

        Grayscale = blip.GetFirstChild<Grayscale>() != null;

        // Brightness and contrast default to 1.0 both when the luminance element is absent and
        // when either attribute cannot be read.
        var luminanceEffect = blip.GetFirstChild<LuminanceEffect>();
        if (luminanceEffect is null)
        {
            Brightness = 1.0f;
            Contrast = 1.0f;
        }
        else
        {
            Brightness = OpenXmlTypes.FloatFromPowerPointPercentage(luminanceEffect.Brightness) ?? 1.0f;
            Contrast = OpenXmlTypes.FloatFromPowerPointPercentage(luminanceEffect.Contrast) ?? 1.0f;
        }

        // An absent compression state is treated as Screen.
        Compression = blip.CompressionState ?? BlipCompressionValues.Screen;

        PngPath = pngPath;

        RecolorImport = PictureRecolorImport.FromBlip(blip);
    }

    /// <summary>
    /// Copies every setting and shares the original's PNG path; only the recolor gets the
    /// replacement colour.
    /// </summary>
    private PictureImport(PictureImport pictureImport, ColorImport replaceColorImport)
    {
        AlphaBiLevel = pictureImport.AlphaBiLevel;
        AlphaCeiling = pictureImport.AlphaCeiling;
        AlphaFloor = pictureImport.AlphaFloor;
        AlphaInverse = pictureImport.AlphaInverse;
        AlphaMod = pictureImport.AlphaMod;
        AlphaModFix = pictureImport.AlphaModFix;
        AlphaReplace = pictureImport.AlphaReplace;
        Grayscale = pictureImport.Grayscale;
        RecolorImport = pictureImport.RecolorImport?.ReplaceColorPlaceholder(replaceColorImport);
        Brightness = pictureImport.Brightness;
        Contrast = pictureImport.Contrast;
        Compression = pictureImport.Compression;
        PngPath = pictureImport.PngPath;
    }

    #endregion

    #region Public Methods

    public bool HasColorPlaceholder => RecolorImport?.HasColorPlaceholder ?? false;

    /// <summary>
    /// Returns this unchanged when there is no placeholder to fill, so callers can call it
    /// unconditionally; otherwise a new instance is created and the original is left untouched.
    /// </summary>
    public PictureImport ReplaceColorPlaceholder(ColorImport replaceColorImport)
    {
        if (replaceColorImport == null)
        {
            throw new ArgumentNullException(nameof(replaceColorImport));
        }

        if (!HasColorPlaceholder)
        {
            return this;
        }

        return new PictureImport(this, replaceColorImport);
    }

    #endregion
}
