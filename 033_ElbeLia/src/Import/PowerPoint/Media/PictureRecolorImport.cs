/*
 * Chooses the recolor effect for a blip from its child elements and exposes it as a polymorphic
 * object. Subclasses apply the effect to a design picture shape or picture format, and may replace
 * a placeholder colour.
 */
using System;
using Zaldaren.Design.Shapes;
using ElbeLia.Import.PowerPoint.Colors;
using ElbeLia.Import.PowerPoint.OpenXml;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Drawing;

namespace ElbeLia.Import.PowerPoint.Media;

internal abstract class PictureRecolorImport
{
    #region Instantiators

    /// <summary>
    /// Scans child elements in document order and returns for the first grayscale, luminance,
    /// bi-level or duotone element it meets. A luminance element with neither brightness nor
    /// contrast ends the scan with null, even if a later child would match. Null when none of these
    /// are present.
    /// </summary>
    public static PictureRecolorImport FromBlip(Blip blip)
    {
        if (blip is null)
        {
            throw new ArgumentNullException(nameof(blip));
        }

        foreach (var blipEffect in blip.Elements())
        {
            switch (blipEffect)
            {
                case Grayscale:
                    return new GrayscalePictureRecolorImport();
                case LuminanceEffect lum:
                    {
                        var brightness = OpenXmlTypes.FloatFromPowerPointPercentage(lum.Brightness);
                        var contrast = OpenXmlTypes.FloatFromPowerPointPercentage(lum.Contrast);
                        return brightness is not null || contrast is not null ? new WashoutPictureRecolorImport() : null;
                    }
                case BiLevel biLevel:
                    return new BiLevelPictureRecolorImport(biLevel);
                case Duotone duotone:
                    return new DuoTonePictureRecolorImport(duotone);

            }
        }

        return null;
    }

    #endregion

    #region Public Methods

    public abstract void Apply(ColorMapImport colorMapImport, IPictureShape storylinePicture);
    public abstract void Apply(ColorMapImport colorMapImport, Zaldaren.Design.IPictureFormat pictureFormat);

    /// <summary>
    /// Defaults to no placeholder; ReplaceColorPlaceholder then returns the same instance.
    /// </summary>
    public virtual bool HasColorPlaceholder => false;

    public virtual PictureRecolorImport ReplaceColorPlaceholder(ColorImport replaceColorImport)
    {
        return this;
    }

    #endregion
}
