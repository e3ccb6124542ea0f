using Design = Zaldaren.Design;
using Enums = Zaldaren.Enums;
using System.Collections.Generic;
using Zaldaren.Design.Shapes;
using ElbeLia.AI.Chat.ProjectModel;

namespace ElbeLia.AI.Chat.Tools.Shapes;

internal static class PictureModelUpdateApplicator
{
    /// <summary>
    /// Applies one chat-requested formatting update to a picture. Steps run in a fixed order:
    /// adjustments and colors, then outline shape, then reset, then zoom, then crop. A reset
    /// therefore happens after the shape change and before zoom and crop are applied.
    /// </summary>
    public static void Apply(PictureModel model, IPictureShape pictureShape, ProjectModelHelper projectModelHelper)
    {
        // A null model or one with nothing set leaves the picture untouched.
        if (model == null || model.NothingSet)
        {
            return;
        }

        // BrightnessLevel only applies when Brightness is Manual.
        if (model.Brightness != Enums.PictureBrightness.Manual)
        {
            // Only a preset brightness is written here; the manual level is left alone.
            ProjectModelHelper.SetProperty(model.Brightness, v => pictureShape.Brightness = v.GetNullableValue());
        }
        else
        {
            ProjectModelHelper.SetProperty(model.BrightnessLevel, v => pictureShape.BrightnessLevel = v.GetNullableValue());
        }

        // ContrastLevel only applies when Contrast is Manual.
        if (model.Contrast != Enums.PictureContrast.Manual)
        {
            ProjectModelHelper.SetProperty(model.Contrast, v => pictureShape.Contrast = v.GetNullableValue());
        }
        else
        {
            ProjectModelHelper.SetProperty(model.ContrastLevel, v => pictureShape.ContrastLevel = v.GetNullableValue());
        }

        // Recolor and blend colors pass through GetThemeColor, so requested theme colors become
        // the picture's colors before they are assigned.
        ProjectModelHelper.SetProperty(model.Recolor, v => pictureShape.Recolor = v.GetNullableValue());
        ProjectModelHelper.SetProperty(
            projectModelHelper.GetThemeColor(model.RecolorVariation),
            v => pictureShape.RecolorVariation = v.GetNullableValue());
        ProjectModelHelper.SetProperty(model.BlendMode, v => pictureShape.BlendMode = v.GetNullableValue());
        ProjectModelHelper.SetProperty(
            projectModelHelper.GetThemeColor(model.BlendColor),
            v => pictureShape.BlendColor = v.GetNullableValue());

        // Opacity exists only on pictures that also implement IPictureFormat; other pictures
        // ignore the requested value.
        if (pictureShape is Design.IPictureFormat pictureFormat)
        {
            ProjectModelHelper.SetProperty(model.Opacity, v => pictureFormat.Opacity = v.GetNullableValue());
        }

        ProjectModelHelper.SetProperty(model.PictureShape, v =>
        {
            // A present but empty shape value changes nothing.
            if (!v.HasValue)
            {
                return;
            }

            var knownPictureShape = v.Value;
            // The renderer is built against the editing-context shape when there is one, otherwise
            // against the picture itself.
            var shape = pictureShape.EditingContextShape() ?? pictureShape;
            var renderer = MapPictureShape(knownPictureShape, shape);
            // An unsupported shape returns null, and the current outline is kept rather than
            // cleared.
            if (renderer != null)
            {
                pictureShape.Renderer = renderer;
            }
        });

        // ResetPictureAndSize wins over ResetPicture when both are set, so only one reset ever
        // runs.
        if (model.ResetPictureAndSize == true)
        {
            pictureShape.Reset(true);
        }
        else if (model.ResetPicture == true)
        {
            pictureShape.Reset(false);
        }

        // Zoom runs after any reset, so a reset does not wipe the requested zoom.
        if (model.ZoomPicture.HasValue)
        {
            pictureShape.Zoom = model.ZoomPicture.GetNullableValue();
        }

        // Individual crop edges take precedence over the Crop toggle.
        if (model.CropLeft.HasValue || model.CropRight.HasValue || model.CropTop.HasValue || model.CropBottom.HasValue)
        {
            // Each edge helper reads the current CropRectangle and Location, so edges applied
            // earlier in this block feed into later ones. The Crop toggle is ignored whenever any
            // edge is given.
            ProjectModelHelper.SetProperty(model.CropLeft, v => CropLeft(pictureShape, v.GetNullableValue()));
            ProjectModelHelper.SetProperty(model.CropRight, v => CropRight(pictureShape, v.GetNullableValue()));
            ProjectModelHelper.SetProperty(model.CropTop, v => CropTop(pictureShape, v.GetNullableValue()));
            ProjectModelHelper.SetProperty(model.CropBottom, v => CropBottom(pictureShape, v.GetNullableValue()));
        }
        else if (model.Crop.HasValue)
        {
            pictureShape.Cropping = model.Crop.GetNullableValue();
        }
    }

    /// <summary>
    /// Moves the left crop edge to value, measured in shape units from the image's left bound, and
    /// moves the shape's left edge by the same amount. The right edge stays put, so the visible
    /// picture is trimmed, not shifted. Pictures without private scale data are skipped.
    /// </summary>
    private static void CropLeft(IPictureShape pictureShape, float value)
    {
        if (pictureShape is not IPictureShapePrivateData privateData)
        {
            return;
        }

        var cropRectangle = pictureShape.CropRectangle;
        var location = pictureShape.Location;
        var scale = privateData.ScaleFactorX;
        // value is divided by ScaleFactorX to convert from shape units to image units. For
        // example, with scale 2, image left 0 and value 20, newLeft is 10.
        var newLeft = value / scale + pictureShape.ImageBounds.Left;
        // The shape edge moves by the crop change times the scale. Continuing the example, with an
        // old crop left of 4 and a location left of 100, the new location left is 100 + (10 - 4) *
        // 2 = 112.
        var newLocationLeft = (newLeft - cropRectangle.Left) * scale + location.Left;

        // Bounds are set before the crop rectangle, and both use values captured above, so neither
        // depends on the other's update.
        pictureShape.SetBounds(System.Drawing.RectangleF.FromLTRB(newLocationLeft, location.Top, location.Right, location.Bottom));
        pictureShape.CropRectangle = System.Drawing.RectangleF.FromLTRB(newLeft, cropRectangle.Top, cropRectangle.Right, cropRectangle.Bottom);
        // Writes back the scale read before SetBounds, so the scale after this call equals the one
        // before it, whatever SetBounds changed.
        privateData.ScaleFactorX = scale;
        pictureShape.MakeDirty(true);
    }

    /// <summary>
    /// Mirror of CropLeft. value is measured inward from the image's right bound, and only the
    /// shape's right edge moves.
    /// </summary>
    private static void CropRight(IPictureShape pictureShape, float value)
    {
        if (pictureShape is not IPictureShapePrivateData privateData)
        {
            return;
        }

        var cropRectangle = pictureShape.CropRectangle;
        var location = pictureShape.Location;
        var scale = privateData.ScaleFactorX;
        // For example, with scale 2, image right 200 and value 20, newRight is 190. With an old
        // crop right of 196 and a location right of 300, the new location right is 300 - (196 -
        // 190) * 2 = 288.
        var newRight = pictureShape.ImageBounds.Right - value / scale;
        var newLocationRight = location.Right - (cropRectangle.Right - newRight) * scale;

        pictureShape.SetBounds(System.Drawing.RectangleF.FromLTRB(location.Left, location.Top, newLocationRight, location.Bottom));
        pictureShape.CropRectangle = System.Drawing.RectangleF.FromLTRB(cropRectangle.Left, cropRectangle.Top, newRight, cropRectangle.Bottom);
        // Writes back the X scale captured before SetBounds, for the same reason as in CropLeft.
        privateData.ScaleFactorX = scale;
        pictureShape.MakeDirty(true);
    }

    /// <summary>
    /// Vertical counterpart of CropLeft, using ScaleFactorY and the image's top bound. Only the
    /// shape's top edge moves.
    /// </summary>
    private static void CropTop(IPictureShape pictureShape, float value)
    {
        if (pictureShape is not IPictureShapePrivateData privateData)
        {
            return;
        }

        var cropRectangle = pictureShape.CropRectangle;
        var location = pictureShape.Location;
        var scale = privateData.ScaleFactorY;
        var newTop = value / scale + pictureShape.ImageBounds.Top;
        var newLocationTop = (newTop - cropRectangle.Top) * scale + location.Top;

        pictureShape.SetBounds(System.Drawing.RectangleF.FromLTRB(location.Left, newLocationTop, location.Right, location.Bottom));
        pictureShape.CropRectangle = System.Drawing.RectangleF.FromLTRB(cropRectangle.Left, newTop, cropRectangle.Right, cropRectangle.Bottom);
        // Writes back the Y scale captured before SetBounds, so the vertical scale is unchanged
        // after this call.
        privateData.ScaleFactorY = scale;
        pictureShape.MakeDirty(true);
    }

    /// <summary>
    /// Vertical counterpart of CropRight. value is measured up from the image's bottom bound, and
    /// only the shape's bottom edge moves.
    /// </summary>
    private static void CropBottom(IPictureShape pictureShape, float value)
    {
        if (pictureShape is not IPictureShapePrivateData privateData)
        {
            return;
        }

        var cropRectangle = pictureShape.CropRectangle;
        var location = pictureShape.Location;
        var scale = privateData.ScaleFactorY;
        var newBottom = pictureShape.ImageBounds.Bottom - value / scale;
        var newLocationBottom = location.Bottom - (cropRectangle.Bottom - newBottom) * scale;

        pictureShape.SetBounds(System.Drawing.RectangleF.FromLTRB(location.Left, location.Top, location.Right, newLocationBottom));
        pictureShape.CropRectangle = System.Drawing.RectangleF.FromLTRB(cropRectangle.Left, cropRectangle.Top, cropRectangle.Right, newBottom);
        // Writes back the Y scale captured before SetBounds.
        privateData.ScaleFactorY = scale;
        pictureShape.MakeDirty(true);
    }

    /// <summary>
    /// Returns null for shapes missing from PictureShapeRendererTypes. Polygon and star families
    /// need a side or point count, so they use dedicated creators; every other type goes through
    /// the generic Create.
    /// </summary>
    private static Zaldaren.Design.Shapes.IShapeRenderer? MapPictureShape(KnownPictureShape knownPictureShape, Zaldaren.Design.IShape shape)
    {
        if (!PictureShapeRendererTypes.TryGetValue(knownPictureShape, out var rendererType))
        {
            return null;
        }

        if (rendererType == Design.ShapeRendererType.RegularPolygonShape)
        {
            // 5 is used only if a shape is mapped to RegularPolygonShape but has no PolygonSides
            // entry. Keep the two tables in step when adding a polygon.
            var sideCount = PolygonSides.TryGetValue(knownPictureShape, out var sides) ? sides : 5;
            return Design.Shapes.ShapeRendererCreator.CreatePolygonShapeRendererForPictureShape(shape, sideCount);
        }

        if (rendererType == Design.ShapeRendererType.StarShape)
        {
            // 4 is used only if a shape is mapped to StarShape but has no StarPoints entry. Keep
            // the two tables in step when adding a star.
            var pointCount = StarPoints.TryGetValue(knownPictureShape, out var points) ? points : 4;
            return Design.Shapes.ShapeRendererCreator.CreateStarShapeRendererForPictureShape(shape, pointCount);
        }

        return Design.Shapes.ShapeRendererCreator.Create(rendererType, shape);
    }

    // The supported set of picture shapes.
    // Any KnownPictureShape value not listed here is treated as not supported (caller receives null).
    private static readonly IReadOnlyDictionary<KnownPictureShape, Zaldaren.Design.ShapeRendererType> PictureShapeRendererTypes =
        new Dictionary<KnownPictureShape, Design.ShapeRendererType>
        {
            [KnownPictureShape.RoundedRectangle] = Design.ShapeRendererType.RoundedRectangleShape,
            [KnownPictureShape.SnipSingleCornerRectangle] = Design.ShapeRendererType.SnipOneCornerRectangleShape,
            [KnownPictureShape.SnipSameSideCornerRectangle] = Design.ShapeRendererType.SnipTwoCornerRectangleShape,
            [KnownPictureShape.SnipDiagonalCornerRectangle] = Design.ShapeRendererType.SnipDiagonalCornerRectangleShape,
            [KnownPictureShape.SnipAndRoundSingleCornerRectangle] = Design.ShapeRendererType.SnipAndRoundSingleCornerRectangleShape,
            [KnownPictureShape.RoundSingleCornerRectangle] = Design.ShapeRendererType.RoundSingleCornerRectangleShape,
            [KnownPictureShape.RoundSameSideCornerRectangle] = Design.ShapeRendererType.RoundSameSideCornerRectangleShape,
            [KnownPictureShape.RoundDiagonalCornerRectangle] = Design.ShapeRendererType.RoundDiagonalCornerRectangle,
            [KnownPictureShape.Oval] = Design.ShapeRendererType.OvalShape,
            [KnownPictureShape.Triangle] = Design.ShapeRendererType.TriangleShape,
            [KnownPictureShape.RightTriangle] = Design.ShapeRendererType.RightTriangle,
            [KnownPictureShape.Parallelogram] = Design.ShapeRendererType.Parallelogram,
            [KnownPictureShape.Trapezoid] = Design.ShapeRendererType.Trapezoid,
            [KnownPictureShape.Diamond] = Design.ShapeRendererType.Diamond,
            [KnownPictureShape.Pentagon] = Design.ShapeRendererType.RegularPolygonShape,
            [KnownPictureShape.Hexagon] = Design.ShapeRendererType.RegularPolygonShape,
            [KnownPictureShape.Heptagon] = Design.ShapeRendererType.RegularPolygonShape,
            [KnownPictureShape.Octagon] = Design.ShapeRendererType.RegularPolygonShape,
            [KnownPictureShape.Decagon] = Design.ShapeRendererType.RegularPolygonShape,
            [KnownPictureShape.Dodecagon] = Design.ShapeRendererType.RegularPolygonShape,
            [KnownPictureShape.Pie] = Design.ShapeRendererType.PieShape,
            [KnownPictureShape.Chord] = Design.ShapeRendererType.ChordShape,
            [KnownPictureShape.Frame] = Design.ShapeRendererType.FrameShape,
            [KnownPictureShape.HalfFrame] = Design.ShapeRendererType.HalfFrameShape,
            [KnownPictureShape.LShape] = Design.ShapeRendererType.LShape,
            [KnownPictureShape.DiagonalStripe] = Design.ShapeRendererType.DiagonalStripeShape,
            [KnownPictureShape.Cross] = Design.ShapeRendererType.CrossShape,
            [KnownPictureShape.Plaque] = Design.ShapeRendererType.PlaqueShape,
            [KnownPictureShape.Can] = Design.ShapeRendererType.CanShape,
            [KnownPictureShape.Cube] = Design.ShapeRendererType.CubeShape,
            [KnownPictureShape.Bevel] = Design.ShapeRendererType.BevelShape,
            [KnownPictureShape.Donut] = Design.ShapeRendererType.DonutShape,
            [KnownPictureShape.NoSymbol] = Design.ShapeRendererType.NoSymbolShape,
            [KnownPictureShape.BlockArc] = Design.ShapeRendererType.BlockArcShape,
            [KnownPictureShape.FoldedCorner] = Design.ShapeRendererType.FoldedCornerShape,
            [KnownPictureShape.SmileyFace] = Design.ShapeRendererType.SmileyFace,
            [KnownPictureShape.LightningBolt] = Design.ShapeRendererType.LightningBoltShape,
            [KnownPictureShape.Moon] = Design.ShapeRendererType.MoonShape,
            [KnownPictureShape.Arc] = Design.ShapeRendererType.ArcShape,
            [KnownPictureShape.CheckMarkShape] = Design.ShapeRendererType.CheckMarkShape,
            [KnownPictureShape.RightArrow] = Design.ShapeRendererType.RightArrowShape,
            [KnownPictureShape.LeftArrow] = Design.ShapeRendererType.LeftArrowShape,
            [KnownPictureShape.UpArrow] = Design.ShapeRendererType.UpArrowShape,
            [KnownPictureShape.DownArrow] = Design.ShapeRendererType.DownArrowShape,
            [KnownPictureShape.LeftRightArrow] = Design.ShapeRendererType.LeftRightArrowShape,
            [KnownPictureShape.UpDownArrow] = Design.ShapeRendererType.UpDownArrowShape,
            [KnownPictureShape.StripedRightArrow] = Design.ShapeRendererType.StripedRightArrowShape,
            [KnownPictureShape.NotchedRightArrow] = Design.ShapeRendererType.NotchedRightArrowShape,
            [KnownPictureShape.PentagonArrow] = Design.ShapeRendererType.PentagonArrow,
            [KnownPictureShape.Chevron] = Design.ShapeRendererType.Chevron,
            [KnownPictureShape.Plus] = Design.ShapeRendererType.PlusShape,
            [KnownPictureShape.Minus] = Design.ShapeRendererType.Minus,
            [KnownPictureShape.Multiply] = Design.ShapeRendererType.Multiply,
            [KnownPictureShape.Division] = Design.ShapeRendererType.Division,
            [KnownPictureShape.Equal] = Design.ShapeRendererType.EqualShape,
            [KnownPictureShape.NotEqual] = Design.ShapeRendererType.NotEqual,
            [KnownPictureShape.Explosion1] = Design.ShapeRendererType.Explosion1,
            [KnownPictureShape.Explosion2] = Design.ShapeRendererType.Explosion2,
            [KnownPictureShape.FourPointStar] = Design.ShapeRendererType.StarShape,
            [KnownPictureShape.FivePointStar] = Design.ShapeRendererType.StarShape,
            [KnownPictureShape.SixPointStar] = Design.ShapeRendererType.StarShape,
            [KnownPictureShape.SevenPointStar] = Design.ShapeRendererType.StarShape,
            [KnownPictureShape.EightPointStar] = Design.ShapeRendererType.StarShape,
            [KnownPictureShape.TenPointStar] = Design.ShapeRendererType.StarShape,
            [KnownPictureShape.TwelvePointStar] = Design.ShapeRendererType.StarShape,
            [KnownPictureShape.SixteenPointStar] = Design.ShapeRendererType.StarShape,
            [KnownPictureShape.TwentyFourPointStar] = Design.ShapeRendererType.StarShape,
            [KnownPictureShape.ThirtyTwoPointStar] = Design.ShapeRendererType.StarShape,
            [KnownPictureShape.LegacyRectangularCallout] = Design.ShapeRendererType.LegacyRectangularCallout,
            [KnownPictureShape.LegacyRoundedRectangularCallout] = Design.ShapeRendererType.LegacyRoundedRectangularCallout,
            [KnownPictureShape.LegacyOvalCallout] = Design.ShapeRendererType.LegacyOvalCallout,
            [KnownPictureShape.LineCallout1] = Design.ShapeRendererType.LineCallout1,
            [KnownPictureShape.LineCallout2] = Design.ShapeRendererType.LineCallout2,
            [KnownPictureShape.LineCallout3] = Design.ShapeRendererType.LineCallout3,
            [KnownPictureShape.LineCallout1AccentBar] = Design.ShapeRendererType.LineCallout1AccentBar,
            [KnownPictureShape.LineCallout2AccentBar] = Design.ShapeRendererType.LineCallout2AccentBar,
            [KnownPictureShape.LineCallout3AccentBar] = Design.ShapeRendererType.LineCallout3AccentBar,
            [KnownPictureShape.LineCallout1NoBorder] = Design.ShapeRendererType.LineCallout1NoBorder,
            [KnownPictureShape.LineCallout2NoBorder] = Design.ShapeRendererType.LineCallout2NoBorder,
            [KnownPictureShape.LineCallout3NoBorder] = Design.ShapeRendererType.LineCallout3NoBorder,
            [KnownPictureShape.LineCallout1BorderAndAccentBar] = Design.ShapeRendererType.LineCallout1BorderAndAccentBar,
            [KnownPictureShape.LineCallout2BorderAndAccentBar] = Design.ShapeRendererType.LineCallout2BorderAndAccentBar,
            [KnownPictureShape.LineCallout3BorderAndAccentBar] = Design.ShapeRendererType.LineCallout3BorderAndAccentBar,
        };

    // Sides/points used when PictureShape is a family type (polygon / star).
    private static readonly IReadOnlyDictionary<KnownPictureShape, int> PolygonSides =
        new Dictionary<KnownPictureShape, int>
        {
            [KnownPictureShape.Pentagon] = 5,
            [KnownPictureShape.Hexagon] = 6,
            [KnownPictureShape.Heptagon] = 7,
            [KnownPictureShape.Octagon] = 8,
            [KnownPictureShape.Decagon] = 10,
            [KnownPictureShape.Dodecagon] = 12,
        };

    /// <summary>
    /// Point counts for every shape mapped to StarShape above. For example, TwentyFourPointStar
    /// produces a 24-point star renderer.
    /// </summary>
    private static readonly IReadOnlyDictionary<KnownPictureShape, int> StarPoints =
        new Dictionary<KnownPictureShape, int>
        {
            [KnownPictureShape.FourPointStar] = 4,
            [KnownPictureShape.FivePointStar] = 5,
            [KnownPictureShape.SixPointStar] = 6,
            [KnownPictureShape.SevenPointStar] = 7,
            [KnownPictureShape.EightPointStar] = 8,
            [KnownPictureShape.TenPointStar] = 10,
            [KnownPictureShape.TwelvePointStar] = 12,
            [KnownPictureShape.SixteenPointStar] = 16,
            [KnownPictureShape.TwentyFourPointStar] = 24,
            [KnownPictureShape.ThirtyTwoPointStar] = 32,
        };
}
