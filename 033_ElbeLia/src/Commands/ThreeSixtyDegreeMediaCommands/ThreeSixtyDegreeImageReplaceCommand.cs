/*
 * Stage command that replaces the image in the formatter's context through a file dialog. It
 * passes the current size and the initial latitude and longitude, and stores the chosen
 * photosphere and image assets back on that same image.
 */
namespace ElbeLia.Commands.ThreeSixtyDegreeMediaCommands;

using global::Zaldaren.Configuration;
using global::Zaldaren.Design;
using global::Zaldaren.Design.Properties;
using global::Zaldaren.Design.ThreeSixtyDegreeMedia;
using global::Zaldaren.Design.UI.Ribbon;
using global::Zaldaren.Drawing;
using global::Zaldaren.Resources;

public class ThreeSixtyDegreeImageReplaceCommand : ThreeSixtyDegreeImageStageCommand
{
    public override string Text => Resources.ReplaceThreeSixtyDegreeImage;

    public override string ToolTipTitle => Resources.ReplaceThreeSixtyDegreeImageTooltip;

    protected override void OnExecute(params object[] values)
    {
        // Captured once, so the callback writes to the image that was current at execution even if
        // the formatter context changes meanwhile.
        var targetImage = FormatterContext.ThreeSixtyDegreeImage;

        ThreeSixtyDegreeMediaAssetsHelper.ImportFromFileDialog(
            Resources.ReplaceThreeSixtyDegreeImage,
            System.Drawing.Size.Round(FormatterContext.ThreeSixtyDegreeImage.Size),
            targetImage,
            result =>
            {
                // Both parts of the result are written to the captured image, panorama asset
                // first.
                targetImage.PanoramaAsset = result.photosphere;
                targetImage.Asset = result.image;
            },
            targetImage.InitialLatitude,
            targetImage.InitialLongitude);
    }

    public ThreeSixtyDegreeImageReplaceCommand()
        : base() =>
        Image = StockResources.GetSharedImage(StockImages._16x16_Replace);
}
