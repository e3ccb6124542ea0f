using Zaldaren.Design.Shapes.Simple.Buttons;
using Zaldaren.Design.UI;
using Zaldaren.Drawing;
using Zaldaren.Text.Forms;
using System;
using System.Drawing.Imaging;
using Zaldaren.Attributes;
using System.Drawing;
using Zaldaren.Bridgewater.Player.Objects.Data;
using Zaldaren.Bridgewater.Player.Objects.StageObjects;
using Zaldaren.Player;
using Zaldaren.Enums;
using VerticalAlign = Zaldaren.Enums.VerticalAlign;

namespace Zaldaren.Design.Publish;

/// <summary>
/// Converts embedded Pictogram icons (as SVGs) to vector data shapes.
/// </summary>
public static class PictogramPublisher
{
    private const int PictogramDimensionsPixels = 16;
    private const float PictogramFontSizePoints = 12f;

    public static void PublishImage(Pictogram pictogram, PictogramAttribute pictogramAttribute,
        bwVectorData bwVectorData, RectangleF shapeBounds, Color iconColor, float scale)
    {
        using var pictogramImage = Pictograms.GetPictogram(pictogram);
        var pageUnit = GraphicsUnit.Pixel;
        var pictogramImageBounds = pictogramImage.GetBounds(ref pageUnit);

        // Scale is a percentage, so at 150 the 16 px icon becomes 24 px and is centered in the
        // shape bounds.
        var pictogramSizeScaled = (int)Math.Round(PictogramDimensionsPixels * scale / 100);
        var pictogramBounds = DrawingHelper.ShrinkImageToFit(new Rectangle(
            (int)(shapeBounds.Left + ((shapeBounds.Width - pictogramSizeScaled) / 2f)),
            (int)(shapeBounds.Top + ((shapeBounds.Height - pictogramSizeScaled) / 2f)),
            pictogramSizeScaled, pictogramSizeScaled), pictogramImageBounds, pictogramImage);
        bwVectorData.CreateShape(false);

        var pictogramRotation = 0f;
        if (pictogramAttribute != null)
        {
            // The attribute's offsets move the icon after it has been centered and shrunk to fit.
            pictogramBounds.Offset(pictogramAttribute.XOffset, pictogramAttribute.YOffset);
            pictogramRotation = pictogramAttribute.Rotation;
        }

        // The pictogram is expected to be a Metafile; any other image type passes null to the
        // converter.
        var c = new ConvertPictogramToVectorData(bwVectorData, (pictogramImage as Metafile)!,
            pictogramBounds, pictogramImageBounds,
            pictogramRotation, iconColor);

        c.Convert();

        CreateShadow(bwVectorData, iconColor);
    }

    public static void PublishNumber(IPlayerService playerService, Pictogram pictogram,
        bwVectorShape bwVectorShape, bwVectorData bwVectorData, string uniqueKey, string linkId,
        RectangleF shapeBounds, Color iconColor, float scale)
    {
        bwVectorData.CreateShape(false);

        var textData = bwVectorShape.AddTextData(uniqueKey, bwVectorShape.Id, (textId, text, translationUnitId) => 
            new bwTextData(textId, text, translationUnitId));
        textData.VectorText = new bwVectorData();

        // The font size is scaled as a percentage in the same way as the icon, for example 12 pt
        // at 200 gives 24 pt. The color is forced fully opaque.
        using (var textProvider = TextPane.CreateTextProvider(
            Rectangle.Ceiling(shapeBounds),
            PictogramInfo.GetImageName(pictogram),
            Fonts.DefaultFont,
            PictogramFontSizePoints * scale / 100, Color.FromArgb(255, iconColor),
            FontStyle.Bold, TextAlign.Center, VerticalAlign.Middle,
            false))
        {
            playerService.AddText(textProvider, linkId, uniqueKey, textData);
        }

        var defaultTextId = bwVectorShape.GetTextId(uniqueKey);
        // The text is only placed into the vector data when the shape has a text id registered
        // under uniqueKey.
        if (!string.IsNullOrEmpty(defaultTextId))
        {
            bwVectorData.AddText(defaultTextId, -1, 0, 0, true, false);
        }

        CreateShadow(bwVectorData, iconColor);
    }

    private static void CreateShadow(bwVectorData bwVectorData, Color iconColor)
    {
        // Only add a shadow when the icon color is light
        if (iconColor.GetBrightness() <= 0.5f)
        {
            return;
        }

        bwVectorData.CreateShapeShadow(3f, 45, 0, 30, 2, 2, 1, 1, false);
    }
}
