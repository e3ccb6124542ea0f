/*
 * Copies the optional settings of a PictureModel onto an IPictureShape. These cover brightness and
 * contrast (as a preset or a custom level), recolor and blend with theme-resolved colors, opacity,
 * a replacement outline, reset, zoom and cropping. Apply is the single entry point: each nullable
 * model value goes through ProjectModelHelper.SetProperty with a setter lambda, and the steps run
 * in a fixed order, so reset comes after the appearance settings and before zoom and crop. The
 * four crop helpers turn an edge distance into a new crop rectangle and move the shape's bounds by
 * the same scaled amount. MapPictureShape turns a KnownPictureShape into a renderer using three
 * static tables: the renderer-type map, plus side and point counts for the polygon and star
 * families.
 */
using Enums = Zaldaren.Enums;
using System.Collections.Generic;
using Zaldaren.Design.Shapes;
using ElbeLia.AI.Chat.ProjectModel;

namespace ElbeLia.AI.Chat.Tools.Shapes;
using Design = Zaldaren.Design;

/// <summary>
/// Holds no state besides the three readonly lookup tables, which are built once and only read
/// afterwards.
/// </summary>
internal static class PictureModelUpdateApplicator
{
    /// <summary>
    /// Changes pictureShape in place and returns nothing. Each model value is handed to
    /// ProjectModelHelper.SetProperty, so what an unset value does depends on that helper. The
    /// projectModelHelper instance is used only to resolve theme colors.
    /// </summary>
    public static void Apply(PictureModel model, IPictureShape pictureShape, ProjectModelHelper projectModelHelper)
    {
        // A null model, or one that reports NothingSet, is a no-op, so an empty model leaves the
        // shape untouched.
        if (model == null || model.NothingSet)
        {
            return;
        }

        // BrightnessLevel only applies when Brightness is Custom.
        if (model.Brightness != Enums.PictureBrightness.Custom)
        {
            // A null Brightness also differs from Custom and takes this branch, so BrightnessLevel
            // is applied only when Brightness is exactly Custom. For example, Brightness null with
            // BrightnessLevel 0.3 does not apply the level; preset and level are never both
            // written in one call.
            ProjectModelHelper.SetProperty(model.Brightness, v => pictureShape.Brightness = v.GetValueOrDefault());
        }
        else
        {
            // pictureShape.Brightness is not assigned in this branch; only the custom level is
            // passed on.
            ProjectModelHelper.SetProperty(model.BrightnessLevel, v => pictureShape.BrightnessLevel = v.GetValueOrDefault());
        }

        // ContrastLevel only applies when Contrast is Custom.
        if (model.Contrast != Enums.PictureContrast.Custom)
        {
            // Same rule as brightness: a null Contrast takes this branch, and ContrastLevel is
            // then not applied.
            ProjectModelHelper.SetProperty(model.Contrast, v => pictureShape.Contrast = v.GetValueOrDefault());
        }
        else
        {
            ProjectModelHelper.SetProperty(model.ContrastLevel, v => pictureShape.ContrastLevel = v.GetValueOrDefault());
        }

        // Recolor is copied as a plain value; its variation color needs theme resolution and is
        // handled next.
        ProjectModelHelper.SetProperty(model.Recolor, v => pictureShape.Recolor = v.GetValueOrDefault());
        // RecolorVariation is resolved against the project theme by the helper instance before
        // SetProperty sees it, which is why this call needs projectModelHelper while the plain
        // values use only the static method.
        ProjectModelHelper.SetProperty(
            projectModelHelper.GetThemeColor(model.RecolorVariation),
            v => pictureShape.RecolorVariation = v.GetValueOrDefault());
        ProjectModelHelper.SetProperty(model.BlendMode, v => pictureShape.BlendMode = v.GetValueOrDefault());
        // BlendColor is resolved through GetThemeColor in the same way as RecolorVariation.
        ProjectModelHelper.SetProperty(
            projectModelHelper.GetThemeColor(model.BlendColor),
            v => pictureShape.BlendColor = v.GetValueOrDefault());

        // Opacity is set through IPictureFormat rather than IPictureShape, so shapes that do not
        // implement it skip model.Opacity without any error.
        if (pictureShape is Design.IPictureFormat pictureFormat)
        {
            ProjectModelHelper.SetProperty(model.Opacity, v => pictureFormat.Opacity = v.GetValueOrDefault());
        }

        // Changes the picture's outline by swapping its renderer. The lambda checks HasValue
        // itself because it reads v.Value directly.
        ProjectModelHelper.SetProperty(model.PictureShape, v =>
        {
            if (!v.HasValue)
            {
                return;
            }

            var knownPictureShape = v.Value;
            // The renderer is built for the editing-context shape when there is one, otherwise for
            // the picture shape itself, but it is always assigned to pictureShape.
            var shape = pictureShape.EditingContextShape() ?? pictureShape;
            var renderer = MapPictureShape(knownPictureShape, shape);
            // MapPictureShape returns null for shapes missing from the table; in that case the
            // current renderer is kept rather than cleared.
            if (renderer != null)
            {
                pictureShape.Renderer = renderer;
            }
        });

        // ResetPictureAndSize wins when both reset flags are true, and the flag passed to Reset is
        // true only in that case. Resetting after the appearance settings and before zoom and crop
        // means a zoom or crop in the same model applies to the reset picture.
        if (model.ResetPictureAndSize == true)
        {
            pictureShape.Reset(true);
        }
        else if (model.ResetPicture == true)
        {
            pictureShape.Reset(false);
        }

        if (model.ZoomPicture.HasValue)
        {
            // Zoom is assigned directly rather than through SetProperty, and only when a value is
            // present.
            pictureShape.Zoom = model.ZoomPicture.GetValueOrDefault();
        }

        // Individual crop edges take precedence over the Crop toggle.
        if (model.CropLeft.HasValue || model.CropRight.HasValue || model.CropTop.HasValue || model.CropBottom.HasValue)
        {
            // Edges are applied in left, right, top, bottom order. Each call reads the crop
            // rectangle and bounds left by the previous one, and the Crop toggle is ignored
            // whenever any edge is given.
            ProjectModelHelper.SetProperty(model.CropLeft, v => CropLeft(pictureShape, v.GetValueOrDefault()));
            ProjectModelHelper.SetProperty(model.CropRight, v => CropRight(pictureShape, v.GetValueOrDefault()));
            ProjectModelHelper.SetProperty(model.CropTop, v => CropTop(pictureShape, v.GetValueOrDefault()));
            ProjectModelHelper.SetProperty(model.CropBottom, v => CropBottom(pictureShape, v.GetValueOrDefault()));
        }
        else if (model.Crop.HasValue)
        {
            // Reached only when no crop edge value is set.
            pictureShape.Cropping = model.Crop.GetValueOrDefault();
        }
    }

    /// <summary>
    /// Treats value as a distance from the image's left edge in scaled units; dividing by
    /// ScaleFactorX converts it to image units. The shape's left bound moves by the change in crop
    /// left times the scale while the other bounds stay fixed. Example: scale 2, ImageBounds.Left
    /// 0, crop left 10, location left 100, value 40 gives newLeft 20 and newLocationLeft (20 - 10)
    /// * 2 + 100 = 120.
    /// </summary>
    private static void CropLeft(IPictureShape pictureShape, float value)
    {
        // Without IPictureShapePrivateData there is no scale factor to work with, so this edge is
        // skipped.
        if (pictureShape is not IPictureShapePrivateData privateData)
        {
            return;
        }

        // Crop rectangle, location and scale are all captured before SetBounds, so the new values
        // are computed from the state before this edge changed.
        var cropRectangle = pictureShape.CropRectangle;
        var location = pictureShape.Location;
        var scale = privateData.ScaleFactorX;
        var newLeft = value / scale + pictureShape.ImageBounds.Left;
        var newLocationLeft = (newLeft - cropRectangle.Left) * scale + location.Left;

        // Only the left bound moves; top, right and bottom keep their current values.
        pictureShape.SetBounds(System.Drawing.RectangleF.FromLTRB(newLocationLeft, location.Top, location.Right, location.Bottom));
        pictureShape.CropRectangle = System.Drawing.RectangleF.FromLTRB(newLeft, cropRectangle.Top, cropRectangle.Right, cropRectangle.Bottom);
        // Writes back the scale read at the start, so ScaleFactorX after the call equals the one
        // used in the math even if SetBounds or the crop assignment changed it.
        privateData.ScaleFactorX = scale;
        // Called only after bounds, crop rectangle and scale have all been written.
        pictureShape.MakeDirty(true);
    }

    /// <summary>
    /// Mirror of CropLeft measured from the image's right edge: crop right becomes
    /// ImageBounds.Right minus value / ScaleFactorX, and the shape's right bound moves by the
    /// change times the scale. Example: scale 2, ImageBounds.Right 200, crop right 190, location
    /// right 300, value 40 gives newRight 180 and newLocationRight 300 - (190 - 180) * 2 = 280.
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
        var newRight = pictureShape.ImageBounds.Right - value / scale;
        var newLocationRight = location.Right - (cropRectangle.Right - newRight) * scale;

        pictureShape.SetBounds(System.Drawing.RectangleF.FromLTRB(location.Left, location.Top, newLocationRight, location.Bottom));
        pictureShape.CropRectangle = System.Drawing.RectangleF.FromLTRB(cropRectangle.Left, cropRectangle.Top, newRight, cropRectangle.Bottom);
        // Restores the captured X scale, as CropLeft does.
        privateData.ScaleFactorX = scale;
        pictureShape.MakeDirty(true);
    }

    /// <summary>
    /// Vertical counterpart of CropLeft, using ScaleFactorY and ImageBounds.Top; only the shape's
    /// top bound moves. Example: scale 0.5, ImageBounds.Top 0, crop top 0, location top 50, value
    /// 10 gives newTop 20 and newLocationTop (20 - 0) * 0.5 + 50 = 60.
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
        // Restores the captured Y scale after the bounds and crop writes.
        privateData.ScaleFactorY = scale;
        pictureShape.MakeDirty(true);
    }

    /// <summary>
    /// Vertical counterpart of CropRight, using ScaleFactorY and ImageBounds.Bottom; only the
    /// shape's bottom bound moves. Example: scale 1, ImageBounds.Bottom 100, crop bottom 100,
    /// location bottom 200, value 25 gives newBottom 75 and newLocationBottom 200 - (100 - 75) * 1
    /// = 175.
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
        privateData.ScaleFactorY = scale;
        pictureShape.MakeDirty(true);
    }

    /// <summary>
    /// Works in two steps. The renderer-type table decides whether a shape is supported and which
    /// family it belongs to; polygon and star families then take a side or point count from their
    /// own table before the family-specific creator is called. Example: Hexagon maps to Polygon,
    /// PolygonSides gives 6, and a six-sided polygon renderer is created for shape.
    /// </summary>
    private static Zaldaren.Design.Shapes.IShapeRenderer? MapPictureShape(KnownPictureShape knownPictureShape, Zaldaren.Design.IShape shape)
    {
        if (!PictureShapeRendererTypes.TryGetValue(knownPictureShape, out var rendererType))
        {
            // Shapes missing from the table return null, which Apply treats as keeping the
            // existing renderer.
            return null;
        }

        if (rendererType == Design.ShapeRendererType.Polygon)
        {
            // Every Polygon entry in the type table has a side count, so the fallback of 5 is
            // reached only if a polygon key is added to one table but not the other.
            var sideCount = PolygonSides.TryGetValue(knownPictureShape, out var sides) ? sides : 5;
            return Design.Shapes.ShapeRendererCreator.CreatePolygonShapeRendererForPictureShape(shape, sideCount);
        }

        if (rendererType == Design.ShapeRendererType.Star)
        {
            // Every Star entry in the type table has a point count, so the fallback of 4 is
            // likewise reached only when the two tables disagree.
            var pointCount = StarPoints.TryGetValue(knownPictureShape, out var points) ? points : 4;
            return Design.Shapes.ShapeRendererCreator.CreateStarShapeRendererForPictureShape(shape, pointCount);
        }

        // All other renderer types need no extra parameter and go to the generic creator.
        return Design.Shapes.ShapeRendererCreator.Create(rendererType, shape);
    }

    // The supported set of picture shapes.
    // Any KnownPictureShape value not listed here is treated as not supported (caller receives null).
    private static readonly IReadOnlyDictionary<KnownPictureShape, Zaldaren.Design.ShapeRendererType> PictureShapeRendererTypes =
        new Dictionary<KnownPictureShape, Design.ShapeRendererType>
        {
            [KnownPictureShape.RoundedRectangle] = Design.ShapeRendererType.RoundedRectangle,
            [KnownPictureShape.SnipSingleCornerRectangle] = Design.ShapeRendererType.SnipSingleCorner,
            [KnownPictureShape.SnipSameSideCornerRectangle] = Design.ShapeRendererType.SnipSameSideCorner,
            [KnownPictureShape.SnipDiagonalCornerRectangle] = Design.ShapeRendererType.SnipDiagonalCorner,
            [KnownPictureShape.SnipAndRoundSingleCornerRectangle] = Design.ShapeRendererType.SnipAndRoundSingleCorner,
            [KnownPictureShape.RoundSingleCornerRectangle] = Design.ShapeRendererType.RoundSingleCorner,
            [KnownPictureShape.RoundSameSideCornerRectangle] = Design.ShapeRendererType.RoundSameSideCorner,
            [KnownPictureShape.RoundDiagonalCornerRectangle] = Design.ShapeRendererType.RoundDiagonalCorner,
            [KnownPictureShape.Oval] = Design.ShapeRendererType.Oval,
            [KnownPictureShape.Triangle] = Design.ShapeRendererType.Triangle,
            [KnownPictureShape.RightTriangle] = Design.ShapeRendererType.RightTriangle,
            [KnownPictureShape.Parallelogram] = Design.ShapeRendererType.Parallelogram,
            [KnownPictureShape.Trapezoid] = Design.ShapeRendererType.Trapezoid,
            [KnownPictureShape.Diamond] = Design.ShapeRendererType.Diamond,
            [KnownPictureShape.Pentagon] = Design.ShapeRendererType.Polygon,
            [KnownPictureShape.Hexagon] = Design.ShapeRendererType.Polygon,
            [KnownPictureShape.Heptagon] = Design.ShapeRendererType.Polygon,
            [KnownPictureShape.Octagon] = Design.ShapeRendererType.Polygon,
            [KnownPictureShape.Decagon] = Design.ShapeRendererType.Polygon,
            [KnownPictureShape.Dodecagon] = Design.ShapeRendererType.Polygon,
            [KnownPictureShape.Pie] = Design.ShapeRendererType.Pie,
            [KnownPictureShape.Chord] = Design.ShapeRendererType.Chord,
            [KnownPictureShape.Frame] = Design.ShapeRendererType.Frame,
            [KnownPictureShape.HalfFrame] = Design.ShapeRendererType.HalfFrame,
            [KnownPictureShape.LShape] = Design.ShapeRendererType.L,
            [KnownPictureShape.DiagonalStripe] = Design.ShapeRendererType.DiagonalStripe,
            [KnownPictureShape.Cross] = Design.ShapeRendererType.Cross,
            [KnownPictureShape.Plaque] = Design.ShapeRendererType.Plaque,
            [KnownPictureShape.Can] = Design.ShapeRendererType.Can,
            [KnownPictureShape.Cube] = Design.ShapeRendererType.Cube,
            [KnownPictureShape.Bevel] = Design.ShapeRendererType.Bevel,
            [KnownPictureShape.Donut] = Design.ShapeRendererType.Donut,
            [KnownPictureShape.NoSymbol] = Design.ShapeRendererType.NoSymbol,
            [KnownPictureShape.BlockArc] = Design.ShapeRendererType.BlockArc,
            [KnownPictureShape.FoldedCorner] = Design.ShapeRendererType.FoldedCorner,
            [KnownPictureShape.SmileyFace] = Design.ShapeRendererType.SmileyFace,
            [KnownPictureShape.LightningBolt] = Design.ShapeRendererType.LightningBolt,
            [KnownPictureShape.Moon] = Design.ShapeRendererType.Moon,
            [KnownPictureShape.Arc] = Design.ShapeRendererType.Arc,
            [KnownPictureShape.CheckMarkShape] = Design.ShapeRendererType.CheckMark,
            [KnownPictureShape.RightArrow] = Design.ShapeRendererType.RightArrow,
            [KnownPictureShape.LeftArrow] = Design.ShapeRendererType.LeftArrow,
            [KnownPictureShape.UpArrow] = Design.ShapeRendererType.UpArrow,
            [KnownPictureShape.DownArrow] = Design.ShapeRendererType.DownArrow,
            [KnownPictureShape.LeftRightArrow] = Design.ShapeRendererType.LeftRightArrow,
            [KnownPictureShape.UpDownArrow] = Design.ShapeRendererType.UpDownArrow,
            [KnownPictureShape.StripedRightArrow] = Design.ShapeRendererType.StripedRightArrow,
            [KnownPictureShape.NotchedRightArrow] = Design.ShapeRendererType.NotchedRightArrow,
            [KnownPictureShape.PentagonArrow] = Design.ShapeRendererType.PentagonArrow,
            [KnownPictureShape.Chevron] = Design.ShapeRendererType.Chevron,
            [KnownPictureShape.Plus] = Design.ShapeRendererType.Plus,
            [KnownPictureShape.Minus] = Design.ShapeRendererType.Minus,
            [KnownPictureShape.Multiply] = Design.ShapeRendererType.Multiply,
            [KnownPictureShape.Division] = Design.ShapeRendererType.Division,
            [KnownPictureShape.Equal] = Design.ShapeRendererType.Equal,
            [KnownPictureShape.NotEqual] = Design.ShapeRendererType.NotEqual,
            [KnownPictureShape.Explosion1] = Design.ShapeRendererType.Explosion1,
            [KnownPictureShape.Explosion2] = Design.ShapeRendererType.Explosion2,
            [KnownPictureShape.FourPointStar] = Design.ShapeRendererType.Star,
            [KnownPictureShape.FivePointStar] = Design.ShapeRendererType.Star,
            [KnownPictureShape.SixPointStar] = Design.ShapeRendererType.Star,
            [KnownPictureShape.SevenPointStar] = Design.ShapeRendererType.Star,
            [KnownPictureShape.EightPointStar] = Design.ShapeRendererType.Star,
            [KnownPictureShape.TenPointStar] = Design.ShapeRendererType.Star,
            [KnownPictureShape.TwelvePointStar] = Design.ShapeRendererType.Star,
            [KnownPictureShape.SixteenPointStar] = Design.ShapeRendererType.Star,
            [KnownPictureShape.TwentyFourPointStar] = Design.ShapeRendererType.Star,
            [KnownPictureShape.ThirtyTwoPointStar] = Design.ShapeRendererType.Star,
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
    /// Point counts for each Star entry of the renderer-type table, looked up by MapPictureShape.
    /// The keys must match that table's Star entries, or the default of 4 is used.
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
