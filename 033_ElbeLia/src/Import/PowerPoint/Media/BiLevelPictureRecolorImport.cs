/*
 * Turns a PowerPoint bi-level picture effect into a black-and-white recolor plus a brightness
 * level, and writes those same two values onto either a picture shape or a picture format.
 */
using Zaldaren.Design;
using Zaldaren.Design.Shapes;
using Zaldaren.Enums;
using ElbeLia.Import.PowerPoint.Colors;
using ElbeLia.Import.PowerPoint.OpenXml;
using DocumentFormat.OpenXml.Drawing;

namespace ElbeLia.Import.PowerPoint.Media;

internal sealed class BiLevelPictureRecolorImport : PictureRecolorImport
{
    private const PictureRecolor Recolor = PictureRecolor.BlackAndWhite;

    private float Threshold { get; }

    /// <summary>
    /// Maps the threshold to a brightness offset. A threshold of 0.5 gives -50, 0.25 gives 0, 0
    /// gives 50 and 1 gives -150.
    /// </summary>
    private float BrightnessLevel => (0.5f - Threshold) * 200 - 50;

    /// <inheritdoc />
    public override void Apply(ColorMapImport colorMapImport, IPictureShape storylinePicture)
    {
        storylinePicture.Recolor = Recolor;
        storylinePicture.BrightnessLevel = BrightnessLevel;
    }

    /// <inheritdoc />
    public override void Apply(ColorMapImport colorMapImport, IPictureFormat pictureFormat)
    {
        pictureFormat.Recolor = Recolor;
        pictureFormat.BrightnessLevel = BrightnessLevel;
    }

    public BiLevelPictureRecolorImport(BiLevel biLevel)
    {
        // A missing threshold falls back to 0.5, which gives brightness -50.
        Threshold = OpenXmlTypes.FloatFromPowerPointPercentage(biLevel.Threshold) ?? 0.5f;
    }
}
