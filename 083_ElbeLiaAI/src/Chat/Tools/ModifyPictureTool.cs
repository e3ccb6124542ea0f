/*
 * Applies a requested set of picture edits to one picture shape in a slide project and reports
 * which shape changed. Execute looks up the shape by the id in the arguments, rejects anything
 * that is not a picture or a request with nothing set, and registers the shape with the undo group
 * before any edit. UpdatePicture then runs the general shape setters and, last,
 * SetPictureProperties for the picture-only values. Those values go to the shape itself, to the
 * static FormatterContext (transparency, style, reset, zoom), or to the main form's stage for
 * interactive cropping. The four crop helpers move one edge of the shape's bounds and of its crop
 * rectangle together, and two mapping methods turn model enums into concrete styles and renderers.
 */
using ElbeLia.AI.Chat.Tools.Shapes;
using ElbeLia.AI.Chat.Tools.Shapes.Results;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using Zaldaren.Design.Shapes;
using Zaldaren.Enums;
using Zaldaren.Design;
using Zaldaren.Design.Properties;
using Zaldaren.Design.UI;
using Zaldaren.Design.UI.Ribbon;
using ElbeLia.AI.Analytics;
using ElbeLia.AI.Chat.ProjectModel;
using ElbeLia.AI.Chat.Tools.Args;
using ElbeLia.AI.Chat.Tools.ToolResults;
using Zaldaren.Undo;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Forms;

namespace ElbeLia.AI.Chat.Tools;

[Description("Updates the specified properties of a picture, including brightness, contrast, recoloring, style, opacity, and cropping.")]
internal sealed class ModifyPictureTool : ShapeToolBase<ModifyPictureArgs>, ISupportUndo,
    IToolBeginsOnMainThread
{
    /// <summary>
    /// Filled once in the constructor. MapPictureStyle searches it by name, so a style that is not
    /// among the defaults maps to null and is skipped.
    /// </summary>
    private readonly IPictureStyle[] defaultPictureStyles;

    /// <summary>
    /// Passed into every ShapeToolResult that UpdatePicture builds, so the result is tagged as an
    /// update rather than a creation.
    /// </summary>
    public override ResponseType ResponseType => ResponseType.Update;

    /// <summary>
    /// Explicit interface member, so the undo entry name can only be reached through ISupportUndo.
    /// </summary>
    string ISupportUndo.UndoActionName => Properties.Resources.UpdatePictureToolUndoAction;

    public ModifyPictureTool(ProjectModelHelper projectModelHelper, IStorylineContext storylineContext)
        : base(projectModelHelper, storylineContext)
    {
        // Initialize known picture styles collection.
        var styles = new PictureStyles();
        // CreateDefaults fills the collection before it is read.
        styles.CreateDefaults();
        // ToArray takes a snapshot for this tool instance, so later changes to the styles object
        // are not seen by MapPictureStyle.
        defaultPictureStyles = styles.Styles.ToArray();
    }

    protected override IToolResult Execute(string toolCallId, ModifyPictureArgs args, IUndoGroup undoGroup)
    {
        // When PictureProperties is null, a null id is passed. The null-properties case is still
        // rejected below by the NothingSet check.
        var shape = ProjectModelHelper.GetShapeFromId(args.PictureProperties?.Id);
        // Ensure the shape is a picture shape
        if(shape is not IPictureShape pictureShape)
        {
            // The type check runs before the empty-request check, so a wrong shape is reported
            // first even when nothing was requested.
            return ToolResults.ToolResult.Failure("Please select a picture first.");
        }
        // "?? true" makes null properties count as an empty request, so both cases end with the
        // same failure.
        if(args.PictureProperties?.NothingSet ?? true)
        {
            return ToolResults.ToolResult.Failure("No changes requested");
        }
        // Add to undo group before making changes
        undoGroup.Add(pictureShape);
        // Registering here, before UpdatePicture runs, means the undo group holds the shape before
        // any setter touches it. Registering afterwards would capture it only once it is already
        // altered.
        return UpdatePicture(pictureShape, args);
    }

    /// <summary>
    /// The general setters run before the picture-specific ones. The crop helpers read the shape's
    /// Location, so they work from any size and position this same request set first.
    /// </summary>
    private IToolResult UpdatePicture(IPictureShape shape, ModifyPictureArgs args)
    {
        var picture = args.PictureProperties;

        // General properties
        SetSizeAndLocation(picture, shape);
        // Each setter receives the whole model and the shape, and each reads only its own fields
        // from the model.
        SetAppearance(picture, shape);
        SetMiscellaneousProperties(picture, shape);
        SetAltText(picture, shape);
        // Rounded corners are passed as the single field rather than the whole model.
        SetRoundedCorners(picture.RoundedCorners, shape);
        // Animations are applied before the picture-specific properties below.
        SetAnimations(picture, shape);

        // Additional Picture specific properties.
        SetPictureProperties(picture, shape);

        // This is a convenient place to return the shapes we've worked on.
        var updatedShapes = new List<ShapeToolResult>
        {
            new(
                true,
                shape.UniqueKey,
                args.Title,
                args.Description,
                ResponseType
            )
        };

        // Return success(es).
        var slideId = shape.Slide?.RootSlide?.UniqueKey ?? string.Empty;
        // A single result with success true is returned. No setter reports failure back here, so a
        // request whose values were all ignored still succeeds. The slide key falls back to an
        // empty string when the shape has no slide or no root slide.
        return Success(slideId, updatedShapes);

    }

    /// <summary>
    /// The preset enums win over the numeric levels. For example, Brightness set to any non-default
    /// preset with BrightnessLevel 0.3 applies only the preset, and the 0.3 is never read.
    /// </summary>
    private void SetPictureProperties(PictureModel model, IPictureShape pictureShape)
    {
        // Brightness precedence: if Brightness enum isn't default, ignore BrightnessLevel
        if(model.Brightness != PictureBrightness.Default)
        {
            // Because of the branch, BrightnessLevel is only considered when Brightness is still
            // Default.
            this.SetProperty(model.Brightness, v => pictureShape.Brightness = GetNullableValue(v));
        }
        else
        {
            // This is reached both when a level is given and when neither brightness field is set.
            // SetProperty receives the level either way.
            this.SetProperty(model.BrightnessLevel, v => pictureShape.BrightnessLevel = GetNullableValue(v));
        }

        // Contrast precedence similar
        if(model.Contrast != PictureContrast.Default)
        {
            // Contrast follows the same rule as brightness: a non-default preset hides
            // ContrastLevel.
            this.SetProperty(model.Contrast, v => pictureShape.Contrast = GetNullableValue(v));
        }
        else
        {
            this.SetProperty(model.ContrastLevel, v => pictureShape.ContrastLevel = GetNullableValue(v));
        }

        // Recolor
        this.SetProperty(model.Recolor, v => pictureShape.Recolor = GetNullableValue(v));

        // Recolor variation (theme color enum)
        this.SetProperty(ProjectModelHelper.GetThemeColor(model.RecolorVariation), v => pictureShape.RecolorVariation = GetNullableValue(v));

        // Blending
        this.SetProperty(model.BlendMode, v => pictureShape.BlendMode = GetNullableValue(v));
        // Like RecolorVariation and TransparentColor, the model colour is converted with
        // GetThemeColor before SetProperty sees it.
        this.SetProperty(ProjectModelHelper.GetThemeColor(model.BlendColor), v => pictureShape.BlendColor = GetNullableValue(v));

        // Opacity
        this.SetProperty(model.Opacity, v => ((IShape)pictureShape).Opacity = GetNullableValue(v));

        // Transparency color uses FormatterContext static method (takes Color)
        this.SetProperty(ProjectModelHelper.GetThemeColor(model.TransparentColor), v => FormatterContext.SetTransparentColor(GetNullableValue(v).Color));

        // Picture Style
        this.SetProperty(model.PictureStyle, v =>
        {
            // The lambda gets a nullable value and does nothing when it is empty.
            if(v.HasValue)
            {
                // A null result, from an unlisted enum value or from a name absent in
                // defaultPictureStyles, leaves the style unchanged and reports nothing.
                var style = MapPictureStyle(v.Value);
                if(style is IPictureStyle concreteStyle)
                {
                    // As with the transparent colour, the style is applied through
                    // FormatterContext and not set on pictureShape directly.
                    FormatterContext.SetPictureStyle(concreteStyle);
                }
            }
        });

        // Picture shape(renderer)
        this.SetProperty(model.PictureShape, v =>
        {
            // As with the style, an empty value leaves the renderer untouched.
            if(v.HasValue)
            {
                var knownShape = v.Value;
                // Prefer editing context shape if available
                var targetShape = ((IShape)pictureShape).EditingContextShape() ?? (IShape)pictureShape;
                // MapPictureShape returns null for enum values it does not list, and that null is
                // assigned as the renderer.
                IShapeRenderer renderer = MapPictureShape(knownShape, targetShape);
                ((IShape)pictureShape).Renderer = renderer;
            }
        });

        // Reset operations
        if(model.ResetPictureAndSize == true)
        {
            // ResetPictureAndSize is checked first, so when both reset flags are true, only the
            // call with true runs. The WaitCursor is disposed when the block ends.
            using var cursor = new WaitCursor();
            FormatterContext.ResetPicture(true);
        }
        else if(model.ResetPicture == true)
        {
            using var cursor = new WaitCursor();
            // This call passes false, which is what distinguishes the plain reset from the
            // and-size reset above.
            FormatterContext.ResetPicture(false);
        }

        // Fit/Fill toggles
        if(model.ZoomPicture.HasValue)
        {
            // Assigned whenever a value is present, so an explicit false is written as well as
            // true.
            FormatterContext.ZoomPicture = GetNullableValue(model.ZoomPicture);
        }

        // Cropping: allow numeric distances or a boolean crop request
        if(model.CropLeft.HasValue || model.CropRight.HasValue || model.CropTop.HasValue || model.CropBottom.HasValue)
        {
            // Each edge is applied on its own. Later edges read the Location and CropRectangle
            // that earlier edges have already changed.
            this.SetProperty(model.CropLeft, v => CropLeft(pictureShape, GetNullableValue(v)));
            this.SetProperty(model.CropRight, v => CropRight(pictureShape, GetNullableValue(v)));
            this.SetProperty(model.CropTop, v => CropTop(pictureShape, GetNullableValue(v)));
            this.SetProperty(model.CropBottom, v => CropBottom(pictureShape, GetNullableValue(v)));
        }
        else if(model.Crop.HasValue)
        {
            // Numeric edge values win: Crop is only read when none of the four edge distances is
            // given.
            if(GetNullableValue(model.Crop))
            {
                // enact crop mode (simulate ribbon CropButton)
                (MainFormBase.Current as MainForm)?.Stage.StartCrop(null);
            }
            else
            {
                // A false Crop turns cropping off on the shape. A true Crop only starts
                // interactive crop mode, and only when the current main form is a MainForm.
                pictureShape.Cropping = false;
            }
        }
    }

    /// <summary>
    /// The value is a distance from the image's left bound scaled by ScaleFactorX. It is absolute,
    /// not relative to the current crop. Example: scale 2, ImageBounds.Left 0, CropRectangle.Left
    /// 10, Location.Left 100, value 40 gives a new crop left of 20 and a new shape left of
    /// (20-10)*2+100 = 120.
    /// </summary>
    private void CropLeft(IPictureShape pictureShape, float value)
    {
        // Pictures without the private data interface are left unchanged and no error is reported.
        if(pictureShape is not IPictureShapePrivateData privateData ) { return; }

        var rect = pictureShape.CropRectangle;
        var location = ((IShape)pictureShape).Location;
        var scale = privateData.ScaleFactorX;

        // The distance is converted to image units by dividing by the scale, then offset by the
        // image's left bound.
        var newLeft = value / scale + pictureShape.ImageBounds.Left;
        // Despite its name, this is the new left x of the shape: the crop's movement in image
        // units multiplied back into shape units.
        var newWidth = (newLeft - rect.Left) * scale + location.Left;
        ((IShape)pictureShape).SetBounds(RectangleF.FromLTRB(
            newWidth,
            location.Top,
            location.Right,
            location.Bottom));
        // Only the left of the crop rectangle changes; the other three sides are kept.
        pictureShape.CropRectangle = RectangleF.FromLTRB(newLeft, rect.Top, rect.Right, rect.Bottom);
        // Writes back the horizontal scale read before SetBounds, so the stored factor is the one
        // the calculation used.
        privateData.ScaleFactorX = scale;
        ((IShape)pictureShape).MakeDirty(true);

    }

    /// <summary>
    /// The mirror of CropLeft for the right edge. Example: ImageBounds.Right 200, scale 2, value 40
    /// gives right 180. With CropRectangle.Right 190 and Location.Right 500, the new shape right is
    /// 500-(190-180)*2 = 480.
    /// </summary>
    private void CropRight(IPictureShape pictureShape, float value)
    {
        if(pictureShape is not IPictureShapePrivateData privateData ) { return; }

        var rect = pictureShape.CropRectangle;
        var location = ((IShape)pictureShape).Location;
        var scale = privateData.ScaleFactorX;

        // Measured inward from the image's right bound, so a larger value crops more.
        var right = pictureShape.ImageBounds.Right - value / scale;

        // Pulling the crop edge in by 10 image units moves the shape's right edge in by 10 times
        // the scale.
        var newRight = location.Right - (rect.Right - right) * scale;

        ((IShape)pictureShape).SetBounds(RectangleF.FromLTRB(
            location.Left,
            location.Top,
            newRight,
            location.Bottom));
        // Only the right side of the crop rectangle changes.
        pictureShape.CropRectangle = RectangleF.FromLTRB(rect.Left, rect.Top, right, rect.Bottom);
        // As in CropLeft, the horizontal scale read earlier is written back after the bounds
        // change.
        privateData.ScaleFactorX = scale;
        ((IShape)pictureShape).MakeDirty(true);
    }

    /// <summary>
    /// The vertical version of CropLeft, using ScaleFactorY and ImageBounds.Top. Example: scale
    /// 1.5, ImageBounds.Top 0, value 30 gives a crop top of 20. With CropRectangle.Top 5 and
    /// Location.Top 50, the new shape top is (20-5)*1.5+50 = 72.5.
    /// </summary>
    private void CropTop(IPictureShape pictureShape, float value)
    {
        // Pictures without the private data interface are left unchanged, as in the horizontal
        // helpers.
        if(pictureShape is not IPictureShapePrivateData privateData ) { return; }

        var rect = pictureShape.CropRectangle;
        var location = ((IShape)pictureShape).Location;
        var scale = privateData.ScaleFactorY;

        var top = value / scale + pictureShape.ImageBounds.Top;
        // The difference between the new and the old crop top, scaled, shifts the shape's top
        // edge.
        var newTop = (top - rect.Top) * scale + location.Top;
        ((IShape)pictureShape).SetBounds(RectangleF.FromLTRB(
            location.Left,
            newTop,
            location.Right,
            location.Bottom));
        // Only the top of the crop rectangle changes.
        pictureShape.CropRectangle = RectangleF.FromLTRB(rect.Left, top, rect.Right, rect.Bottom);
        // As in the horizontal helpers, the scale read before SetBounds is written back, here the
        // vertical one.
        privateData.ScaleFactorY = scale;
        ((IShape)pictureShape).MakeDirty(true);
    }

    /// <summary>
    /// The mirror of CropTop for the bottom edge, measured inward from ImageBounds.Bottom with
    /// ScaleFactorY.
    /// </summary>
    private void CropBottom(IPictureShape pictureShape, float value)
    {
        // Pictures without the private data interface are left unchanged, as in the other three
        // helpers.
        if(pictureShape is not IPictureShapePrivateData privateData ) { return; }

        var rect = pictureShape.CropRectangle;
        var location = ((IShape)pictureShape).Location;
        var scale = privateData.ScaleFactorY;

        // A larger value moves the crop bottom further up the image.
        var bottom = pictureShape.ImageBounds.Bottom - value / scale;
        // Example: scale 2, ImageBounds.Bottom 300, value 20 gives a crop bottom of 290. With
        // CropRectangle.Bottom 295 and Location.Bottom 400, the new shape bottom is
        // 400-(295-290)*2 = 390.
        var newBottom = location.Bottom - (rect.Bottom - bottom) * scale;

        ((IShape)pictureShape).SetBounds(RectangleF.FromLTRB(
            location.Left,
            location.Top,
            location.Right,
            newBottom));
        // Only the bottom side of the crop rectangle changes.
        pictureShape.CropRectangle = RectangleF.FromLTRB(rect.Left, rect.Top, rect.Right, bottom);
        // Restores the vertical scale read before the bounds change.
        privateData.ScaleFactorY = scale;
        ((IShape)pictureShape).MakeDirty(true);
    }

    /// <summary>
    /// Map model picture style to IPictureStyle.
    /// </summary>
    private IPictureStyle? MapPictureStyle(KnownPictureStyle knownPictureStyle)
    => knownPictureStyle switch
    {
        KnownPictureStyle.NoStyle => defaultPictureStyles.FirstOrDefault(ps => ps.Name == Resources.NoStyle),
        KnownPictureStyle.CenterShadowRectangle => defaultPictureStyles.FirstOrDefault(ps => ps.Name == Resources.CenterShadowRectangle),
        KnownPictureStyle.SimpleFrameWhite => defaultPictureStyles.FirstOrDefault(ps => ps.Name == Resources.SimpleFrameWhite),
        KnownPictureStyle.ModerateFrameWhite => defaultPictureStyles.FirstOrDefault(ps => ps.Name == Resources.ModerateFrameWhite),
        KnownPictureStyle.BeveledMatteWhite => defaultPictureStyles.FirstOrDefault(ps => ps.Name == Resources.BeveledMatteWhite),
        KnownPictureStyle.PerspectiveShadowWhite => defaultPictureStyles.FirstOrDefault(ps => ps.Name == Resources.PerspectiveShadowWhite),
        KnownPictureStyle.SimpleFrameBlack => defaultPictureStyles.FirstOrDefault(ps => ps.Name == Resources.SimpleFrameBlack),
        KnownPictureStyle.ModerateFrameBlack => defaultPictureStyles.FirstOrDefault(ps => ps.Name == Resources.ModerateFrameBlack),
        KnownPictureStyle.ReflectedRectangle => defaultPictureStyles.FirstOrDefault(ps => ps.Name == Resources.ReflectedRectangle),
        KnownPictureStyle.ReflectedRoundedRectangle => defaultPictureStyles.FirstOrDefault(ps => ps.Name == Resources.ReflectedRoundedRectangle),
        KnownPictureStyle.SoftEdgeRectangle => defaultPictureStyles.FirstOrDefault(ps => ps.Name == Resources.SoftEdgeRectangle),
        _ => null
    };

    /// <summary>
    /// Map model picture shape knownPictureShape to concrete ShapeRendererType (rough mapping).
    /// </summary>
    private IShapeRenderer? MapPictureShape(KnownPictureShape knownPictureShape, IShape shape)
    {
        // Several enum values collapse onto RegularPolygon or Star. The side or point count they
        // lose here is recovered in the branches below.
        var rendererType = knownPictureShape switch
        {
            KnownPictureShape.RoundedRectangle => ShapeRendererType.RoundRectangle,
            KnownPictureShape.SnipSingleCornerRectangle => ShapeRendererType.SnipSingleCornerRectangle,
            KnownPictureShape.SnipSameSideCornerRectangle => ShapeRendererType.SnipSameSideCornerRectangle,
            KnownPictureShape.SnipDiagonalCornerRectangle => ShapeRendererType.Snip2DiagonalCorners,
            KnownPictureShape.SnipAndRoundSingleCornerRectangle => ShapeRendererType.SnipAndRoundSingleCorner,
            KnownPictureShape.RoundSingleCornerRectangle => ShapeRendererType.RoundSingleCornerRectangle,
            KnownPictureShape.RoundSameSideCornerRectangle => ShapeRendererType.Round2Same,
            KnownPictureShape.RoundDiagonalCornerRectangle => ShapeRendererType.Round2DiagonalCorners,
            KnownPictureShape.Oval => ShapeRendererType.Ellipse,
            KnownPictureShape.Triangle => ShapeRendererType.Triangle,
            KnownPictureShape.RightTriangle => ShapeRendererType.RightTriangle,
            KnownPictureShape.Parallelogram => ShapeRendererType.Parallelogram,
            KnownPictureShape.Trapezoid => ShapeRendererType.Trapezoid,
            KnownPictureShape.Diamond => ShapeRendererType.Diamond,
            KnownPictureShape.Pentagon => ShapeRendererType.RegularPolygon,
            KnownPictureShape.Hexagon => ShapeRendererType.RegularPolygon,
            KnownPictureShape.Heptagon => ShapeRendererType.RegularPolygon,
            KnownPictureShape.Octagon => ShapeRendererType.RegularPolygon,
            KnownPictureShape.Decagon => ShapeRendererType.RegularPolygon,
            KnownPictureShape.Dodecagon => ShapeRendererType.RegularPolygon,
            KnownPictureShape.Pie => ShapeRendererType.Pie,
            KnownPictureShape.Chord => ShapeRendererType.Chord,
            KnownPictureShape.Frame => ShapeRendererType.Frame,
            KnownPictureShape.HalfFrame => ShapeRendererType.HalfFrame,
            KnownPictureShape.LShape => ShapeRendererType.LShape,
            KnownPictureShape.DiagonalStripe => ShapeRendererType.DiagonalStripe,
            KnownPictureShape.Cross => ShapeRendererType.CrossNewStyle,
            KnownPictureShape.Plaque => ShapeRendererType.Plaque,
            KnownPictureShape.Can => ShapeRendererType.Can,
            KnownPictureShape.Cube => ShapeRendererType.Cube,
            KnownPictureShape.Bevel => ShapeRendererType.Bevel,
            KnownPictureShape.Donut => ShapeRendererType.Donut,
            KnownPictureShape.NoSymbol => ShapeRendererType.Prohibition,
            KnownPictureShape.BlockArc => ShapeRendererType.BlockArc,
            KnownPictureShape.FoldedCorner => ShapeRendererType.Folded,
            KnownPictureShape.SmileyFace => ShapeRendererType.SmileyFace,
            KnownPictureShape.LightningBolt => ShapeRendererType.Lightning,
            KnownPictureShape.Moon => ShapeRendererType.Moon,
            KnownPictureShape.Arc => ShapeRendererType.Arc,
            KnownPictureShape.CheckMarkShape => ShapeRendererType.Checkmark,
            KnownPictureShape.RightArrow => ShapeRendererType.RightArrow,
            KnownPictureShape.LeftArrow => ShapeRendererType.LeftArrow,
            KnownPictureShape.UpArrow => ShapeRendererType.UpArrow,
            KnownPictureShape.DownArrow => ShapeRendererType.DownArrow,
            KnownPictureShape.LeftRightArrow => ShapeRendererType.LeftRightArrow,
            KnownPictureShape.UpDownArrow => ShapeRendererType.UpDownArrow,
            KnownPictureShape.StripedRightArrow => ShapeRendererType.StripedRightArrow,
            KnownPictureShape.NotchedRightArrow => ShapeRendererType.NotchedRightArrow,
            KnownPictureShape.PentagonArrow => ShapeRendererType.Pentagon,
            KnownPictureShape.Chevron => ShapeRendererType.Chevron,
            KnownPictureShape.Plus => ShapeRendererType.Plus,
            KnownPictureShape.Minus => ShapeRendererType.Minus,
            KnownPictureShape.Multiply => ShapeRendererType.Multiply,
            KnownPictureShape.Division => ShapeRendererType.Division,
            KnownPictureShape.Equal => ShapeRendererType.Equal,
            KnownPictureShape.NotEqual => ShapeRendererType.NotEqual,
            KnownPictureShape.Explosion1 => ShapeRendererType.Explosion1,
            KnownPictureShape.Explosion2 => ShapeRendererType.Explosion2,
            KnownPictureShape.FourPointStar => ShapeRendererType.Star,
            KnownPictureShape.FivePointStar => ShapeRendererType.Star,
            KnownPictureShape.SixPointStar => ShapeRendererType.Star,
            KnownPictureShape.SevenPointStar => ShapeRendererType.Star,
            KnownPictureShape.EightPointStar => ShapeRendererType.Star,
            KnownPictureShape.TenPointStar => ShapeRendererType.Star,
            KnownPictureShape.TwelvePointStar => ShapeRendererType.Star,
            KnownPictureShape.SixteenPointStar => ShapeRendererType.Star,
            KnownPictureShape.TwentyFourPointStar => ShapeRendererType.Star,
            KnownPictureShape.ThirtyTwoPointStar => ShapeRendererType.Star,
            KnownPictureShape.LegacyRectangularCallout => ShapeRendererType.SquareCallout,
            KnownPictureShape.LegacyRoundedRectangularCallout => ShapeRendererType.RoundSquareCallout,
            KnownPictureShape.LegacyOvalCallout => ShapeRendererType.RoundCallout,
            KnownPictureShape.LineCallout1 => ShapeRendererType.Line1Callout,
            KnownPictureShape.LineCallout2 => ShapeRendererType.Line2Callout,
            KnownPictureShape.LineCallout3 => ShapeRendererType.Line3Callout,
            KnownPictureShape.LineCallout1AccentBar => ShapeRendererType.Line1ABCallout,
            KnownPictureShape.LineCallout2AccentBar => ShapeRendererType.Line2ABCallout,
            KnownPictureShape.LineCallout3AccentBar => ShapeRendererType.Line3ABCallout,
            KnownPictureShape.LineCallout1NoBorder => ShapeRendererType.Line1CalloutNoBrd,
            KnownPictureShape.LineCallout2NoBorder => ShapeRendererType.Line2CalloutNoBrd,
            KnownPictureShape.LineCallout3NoBorder => ShapeRendererType.Line3CalloutNoBrd,
            KnownPictureShape.LineCallout1BorderAndAccentBar => ShapeRendererType.Line1ABCalloutNoBrd,
            KnownPictureShape.LineCallout2BorderAndAccentBar => ShapeRendererType.Line2ABCalloutNoBrd,
            KnownPictureShape.LineCallout3BorderAndAccentBar => ShapeRendererType.Line3ABCalloutNoBrd,
            _ => ShapeRendererType.Unknown
        };

        // Any enum value without an arm gets Unknown and returns null, which the caller still
        // assigns as the renderer.
        if (rendererType == ShapeRendererType.Unknown)
        {
            return null;
        }
        
        // Special cases needing extra parameters (like the FormatPictureShapeTab)
        if(rendererType == ShapeRendererType.RegularPolygon)
        {
            // Only the six polygon values map to RegularPolygon above, so each reaches a specific
            // arm here. For example, Hexagon gives 6 sides.
            var polygonSides = knownPictureShape switch
            {
                KnownPictureShape.Pentagon => 5,
                KnownPictureShape.Hexagon => 6,
                KnownPictureShape.Heptagon => 7,
                KnownPictureShape.Octagon => 8,
                KnownPictureShape.Decagon => 10,
                KnownPictureShape.Dodecagon => 12,
                _ => 5
            };
            // The polygon renderer is built for the target shape with the derived side count.
            return ShapeRendererCreator.CreatePolygonShapeRendererForPictureShape(shape, polygonSides);
        }
        else if(rendererType == ShapeRendererType.Star)
        {
            // Only the ten star values map to Star above, so each reaches a specific arm. For
            // example, TwelvePointStar gives 12 points.
            var starPoints = knownPictureShape switch
            {
                KnownPictureShape.FourPointStar => 4,
                KnownPictureShape.FivePointStar => 5,
                KnownPictureShape.SixPointStar => 6,
                KnownPictureShape.SevenPointStar => 7,
                KnownPictureShape.EightPointStar => 8,
                KnownPictureShape.TenPointStar => 10,
                KnownPictureShape.TwelvePointStar => 12,
                KnownPictureShape.SixteenPointStar => 16,
                KnownPictureShape.TwentyFourPointStar => 24,
                KnownPictureShape.ThirtyTwoPointStar => 32,
                _ => 4
            };
            // The star renderer is built for the target shape with the derived point count.
            return ShapeRendererCreator.CreateStarShapeRendererForPictureShape(shape, starPoints);
        }
        else
        {
            // Every other mapped type goes through the generic factory, with the shape passed in a
            // one-element collection expression.
            var n = ShapeRendererCreator.Create(rendererType, [shape]);
            return n;
        }
    }
}
