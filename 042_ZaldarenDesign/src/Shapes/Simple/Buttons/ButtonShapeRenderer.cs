/*
 * Draws button shapes and exports their pictograms as vector data. AddToPath builds the outline,
 * and OnPaintAppearance fills, transforms and stores that outline. The outline is a pill, a custom
 * rounded-corner path, a plain rectangle, a stadium or circle, or a rectangle with four corner
 * arcs, chosen from the button's flags and its scaled corner radius. AddVectorData resolves the
 * pictogram and its colour from the active state adornments, places it beside or over the text,
 * and converts it into vector shapes. Static helpers draw a review checkmark and map quick style
 * GUIDs to button styles.
 */
using Zaldaren.Attributes;
using Zaldaren.Bridgewater.Player.Objects;
using Zaldaren.Bridgewater.Player.Objects.Data;
using Zaldaren.Configuration;
using Zaldaren.Drawing;
using Zaldaren.Design.Shapes.Simple.Rectangles;
using Zaldaren.Design.UI;
using Zaldaren.Drawing.Theme;
using Zaldaren.Enums;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Windows.Forms.Publishing;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Zaldaren.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Runtime.Serialization;
using System.Xml.Linq;
using PictogramAlign = Zaldaren.Enums.PictogramAlign;
using TextDirection = Zaldaren.Enums.TextDirection;
using VerticalAlign = Zaldaren.Enums.VerticalAlign;
using HorizontalAlignment = System.Windows.Forms.HorizontalAlignment;

namespace Zaldaren.Design.Shapes.Simple.Buttons;

/// <summary>
/// Serializable renderer for button shapes. It exposes no handles, so the shape cannot be adjusted
/// through handles, and it carries no fields of its own beyond static and constant members.
/// </summary>
[Serializable()]
public class ButtonShapeRenderer : DrawingShapeRenderer
{
    public const string LocalName = "button";
    /// <summary>
    /// Base corner radius, multiplied by Scale in AddToPath; with Scale 2 the corner arcs use
    /// radius 10, so their ellipses are 20 by 20.
    /// </summary>
    internal const int DefaultCornerRadius = 5;

    /// <summary>
    /// Element name used when the renderer is written to or read from XML; the string constant
    /// converts implicitly to an XName.
    /// </summary>
    protected override XName XName
    {
        get { return LocalName; }
    }

    /// <summary>
    /// No handle points are offered; HandleContains and SetHandlePos agree with this by never
    /// reporting a hit and ignoring moves.
    /// </summary>
    public override PointF[] GetHandlePoints(RectangleF r)
    {
        //empty point array.
        return [];
    }

    /// <summary>
    /// Always false, matching the empty handle array, so no hit test on this shape lands on a
    /// handle.
    /// </summary>
    protected override bool HandleContains(int x, int y)
    {
        return false;
    }

    /// <summary>
    /// Intentionally empty because there are no handles to move.
    /// </summary>
    protected override void SetHandlePos(RectangleF r, PointF p)
    {
        //do nothing
    }

    /// <summary>
    /// Side length of the checkmark square used by the three-argument AddReviewCheck overload.
    /// </summary>
    private const int ReviewCheckSize = 16;

    /// <summary>
    /// Picks a checkmark origin from the line join types and text direction, then delegates to the
    /// drawing overload. X starts at -22; it becomes -8 when the shape uses round joins and either
    /// has no parent or its parent also uses round joins. With RightToLeft set, X is replaced by
    /// bounds.Right - 16, e.g. a right edge of 120 gives 104.
    /// </summary>
    public static void AddReviewCheck(RectangleF bounds,
        bwVectorData vectorData,
        ICheckedButtonBase shape)
    {
        //Calculate the origin
        var origin = new PointF(-22, 0);
        // A round-joined shape whose parent uses another join type keeps the -22 origin.
        if (shape.Appearance.LineStyle.LineJoinType == JoinType.Round)
        {
            if (shape.Parent == null || shape.Parent.Appearance.LineStyle.LineJoinType == JoinType.Round)
            {
                origin = new PointF(-8, 0);
            }
        }

        // Only X is replaced, so Y stays 0; vertical centring happens in the overload.
        if (shape.RightToLeft)
        {
            origin.X = bounds.Right - ReviewCheckSize;
        }

        // Passes ReviewCheckSize explicitly, which equals the overload's default.
        AddReviewCheck(bounds, vectorData, origin, shape, ReviewCheckSize);
    }

    /// <summary>
    /// Draws the checkmark path supplied by CheckBoxShapeRenderer into the vector data as one
    /// filled and stroked shape. The square sits at X = origin.X truncated to int and Y = origin.Y
    /// + (bounds.Height - checkSize) / 2; a height of 40 with size 16 gives Y = 12. The using block
    /// disposes the path after drawing.
    /// </summary>
    public static void AddReviewCheck(RectangleF bounds,
        bwVectorData vectorData,
        PointF origin,
        IShape targetShape,
        int checkSize = ReviewCheckSize)
    {
        using (var path = CheckBoxShapeRenderer.GetCheckMark(
                   new Rectangle((int)origin.X, (int)(origin.Y + (bounds.Height - checkSize) / 2), checkSize,
                       checkSize), checkSize))
        {
            // Opens a new shape before the fill and line settings. EndFill and ClearLineStyle
            // afterwards close it, so later drawing into the same vector data does not inherit
            // this fill or pen.
            vectorData.CreateShape(true);
            var penColor = Color.White;

            // The fill comes from the master slide's colour set (its Correct entry); the outline
            // is white, width 1, with round caps and joins.
            vectorData.StartSolidFill(targetShape.Slide.MasterSlide.GetColorsCore().Correct);
            vectorData.SetLineStyle(1,
                penColor,
                eLineCapType.round,
                eLineJoinType.round,
                eLineScaleMode.normal);
            // Passes the path's bounds along with its raw points and point types, so curves are
            // preserved as drawn by GetCheckMark.
            vectorData.DrawPath(path.GetBounds(), path.PathData.Points, path.PathData.Types, null);
            vectorData.EndFill();
            vectorData.ClearLineStyle();
        }
    }

    /// <summary>
    /// Overwrites the caller's colour only when the named state's shape is a button whose pictogram
    /// colour is defined. Otherwise the value passed in is left unchanged, so an earlier state's
    /// colour survives.
    /// </summary>
    private void SetPictogramColorFromShapeState(IShapeStates shapeStates, string shapeStateName,
        ref ThemeColor pictogramColor)
    {
        // The state name must match a name in the states collection exactly, including spaces as
        // in "Drag Over".
        var buttonShape = shapeStates.GetState(shapeStateName).ShapeOnState as IButtonShape;
        if (buttonShape != null && buttonShape.IsPictogramColorDefined)
        {
            pictogramColor = buttonShape.PictogramColor;
        }
    }

    /// <summary>
    /// Like SetPictogramColorFromShapeState, but any button-typed state shape replaces the
    /// pictogram. There is no "defined" test, so a state's pictogram always wins when that state is
    /// flagged.
    /// </summary>
    private void SetPictogramFromShapeState(IShapeStates shapeStates, string shapeStateName, ref Pictogram pictogram)
    {
        var buttonShape = shapeStates.GetState(shapeStateName).ShapeOnState as IButtonShape;
        if (buttonShape != null)
        {
            pictogram = buttonShape.Pictogram;
        }
    }

    /// <summary>
    /// Starts from the button's own pictogram colour and applies each flagged adornment's state in
    /// a fixed order: Selected, Visited, Hover, Down, Drag Over, Drop Correct, Drop Incorrect,
    /// Disabled. Each later state overwrites the earlier ones, so with Hover and Disabled both
    /// flagged and both defining a colour, Disabled's colour is used. The resulting theme colour is
    /// resolved against the drawing theme.
    /// </summary>
    private Color GetPictogramColorFromAdornment(IButtonShape buttonShape, ShapeStateAdornment adornment,
        DrawingTheme drawingTheme)
    {
        // Check if this is a shape state
        var shapeStates = buttonShape.States;

        // In design mode, we need to get the states from the actual shape, not from a state-on-slide
        var stateOnSlide = buttonShape.Slide as IShapeStateInfo;
        if (stateOnSlide != null)
        {
            // This is a shape state, get the states from the original shape
            shapeStates = stateOnSlide.ShapeOnSlide.States;
        }

        var pictogramColor = buttonShape.PictogramColor;
        // Each test masks one flag out of the combined adornment, so several states can apply in
        // one call; an adornment of zero keeps the base colour.
        if (((ShapeStateAdornment.Selected) & adornment) > 0)
        {
            SetPictogramColorFromShapeState(shapeStates, "Selected", ref pictogramColor);
        }

        if (((ShapeStateAdornment.Visited) & adornment) > 0)
        {
            SetPictogramColorFromShapeState(shapeStates, "Visited", ref pictogramColor);
        }

        if (((ShapeStateAdornment.Hover) & adornment) > 0)
        {
            SetPictogramColorFromShapeState(shapeStates, "Hover", ref pictogramColor);
        }

        if (((ShapeStateAdornment.Down) & adornment) > 0)
        {
            SetPictogramColorFromShapeState(shapeStates, "Down", ref pictogramColor);
        }

        if ((ShapeStateAdornment.DragOver & adornment) > 0)
        {
            SetPictogramColorFromShapeState(shapeStates, "Drag Over", ref pictogramColor);
        }

        if ((ShapeStateAdornment.DropCorrect & adornment) > 0)
        {
            SetPictogramColorFromShapeState(shapeStates, "Drop Correct", ref pictogramColor);
        }

        if ((ShapeStateAdornment.DropIncorrect & adornment) > 0)
        {
            SetPictogramColorFromShapeState(shapeStates, "Drop Incorrect", ref pictogramColor);
        }

        if ((ShapeStateAdornment.Disabled & adornment) > 0)
        {
            SetPictogramColorFromShapeState(shapeStates, "Disabled", ref pictogramColor);
        }

        // Converts the theme-relative colour into a concrete Color for the converter.
        return pictogramColor.ToColor(drawingTheme);
    }

    /// <summary>
    /// Same state precedence as GetPictogramColorFromAdornment, applied to the pictogram itself;
    /// the last flagged state in the order with a button shape decides the result.
    /// </summary>
    private Pictogram GetPictogramFromAdornment(IButtonShape buttonShape, ShapeStateAdornment adornment)
    {
        // Check if this is a shape state
        var shapeStates = buttonShape.States;

        // In design mode, we need to get the states from the actual shape, not from a state-on-slide
        var stateOnSlide = buttonShape.Slide as IShapeStateInfo;
        if (stateOnSlide != null)
        {
            // This is a shape state, get the states from the original shape
            shapeStates = stateOnSlide.ShapeOnSlide.States;
        }

        // The base pictogram is the fallback when no flagged state supplies a button shape.
        var pictogram = buttonShape.Pictogram;
        if (((ShapeStateAdornment.Selected) & adornment) > 0)
        {
            SetPictogramFromShapeState(shapeStates, "Selected", ref pictogram);
        }

        if (((ShapeStateAdornment.Visited) & adornment) > 0)
        {
            SetPictogramFromShapeState(shapeStates, "Visited", ref pictogram);
        }

        if (((ShapeStateAdornment.Hover) & adornment) > 0)
        {
            SetPictogramFromShapeState(shapeStates, "Hover", ref pictogram);
        }

        if (((ShapeStateAdornment.Down) & adornment) > 0)
        {
            SetPictogramFromShapeState(shapeStates, "Down", ref pictogram);
        }

        if ((ShapeStateAdornment.DragOver & adornment) > 0)
        {
            SetPictogramFromShapeState(shapeStates, "Drag Over", ref pictogram);
        }

        if ((ShapeStateAdornment.DropCorrect & adornment) > 0)
        {
            SetPictogramFromShapeState(shapeStates, "Drop Correct", ref pictogram);
        }

        if ((ShapeStateAdornment.DropIncorrect & adornment) > 0)
        {
            SetPictogramFromShapeState(shapeStates, "Drop Incorrect", ref pictogram);
        }

        if ((ShapeStateAdornment.Disabled & adornment) > 0)
        {
            SetPictogramFromShapeState(shapeStates, "Disabled", ref pictogram);
        }

        return pictogram;
    }

    /// <summary>
    /// Writes the base shape's vector data, then adds the pictogram as separate vector shapes. The
    /// pictogram is placed horizontally from its alignment, the text width and the text direction,
    /// and centred vertically. It is skipped when the shape is not a button, when the button's own
    /// pictogram is None, or when no image is available.
    /// </summary>
    public override void AddVectorData(VectorDataArgs e)
    {
        base.AddVectorData(e);
        // The paint state is combined with Correct before the shape is looked up.
        var buttonShape = GetShapeFromPaintState(e.PaintState | PaintState.Correct) as IButtonShape;
        // For metafile output of a state shape with active adornments, the button is replaced by
        // the shape the owning shape returns for those adornments; the null-forgiving operators
        // assume both the button and its slide's owning shape exist here.
        if (e.MetafileState != null && buttonShape!.IsStateShape && e.Adornment != 0)
        {
            buttonShape = (buttonShape.Slide as IShapeState)!.Shape.GetShapeFromAdornment(e.Adornment) as IButtonShape;
        }

        // userData supplies the text, margins, alignment and direction. It defaults to the button,
        // but a button passed in e.UserData takes over, while the pictogram, its alignment,
        // metrics and shadow still come from buttonShape.
        var userData = buttonShape;
        if (e.UserData is IButtonShape)
        {
            userData = e.UserData as IButtonShape;
        }

        //We need to draw the pictogram as vectors
        if (buttonShape != null && buttonShape.Pictogram != Pictogram.None)
        {
            //Lock the PictogramLock so we don't have competing threads using the pictogram
            lock (buttonShape.PictogramLock)
            {
                // The None test above uses the button's own pictogram, so a state's pictogram is
                // drawn only when the base pictogram is not None.
                var pictogram = GetPictogramFromAdornment(buttonShape, e.Adornment);
                // The returned image is owned here and disposed in the finally block; a null
                // result skips drawing entirely.
                var drawingImage = Pictograms.GetPictogram(pictogram, true);
                if (drawingImage != null)
                {
                    var pictogramColor = GetPictogramColorFromAdornment(buttonShape, e.Adornment,
                        e.StageObject.DrawingTheme);
                    try
                    {
                        // bounds may be replaced later by a margin-deflated rectangle in two
                        // branches, which also shifts the vertical centring of the destination
                        // rectangle.
                        var bounds = e.Bounds.NormalizeRectangle();

                        //Calculate position
                        float x = bounds.Left + 12;
                        // Uses e.Text when it is non-empty; otherwise takes userData's display
                        // text, language-specific when the localization feature is available. This
                        // text feeds both the metrics and the text-width measurements.
                        var text = string.IsNullOrEmpty(e.Text)
                            ? Features.Localization.IsAvailable()
                                ? ((ITextBoxBase)userData!).GetDisplayTextForLanguage(e.Service.PublishSettings.Language, e.StageObject.DrawingTheme)
                                : ((ITextBoxBase)userData!).GetDisplayText(e.StageObject.DrawingTheme)
                            : e.Text;

                        // The metrics provide the square pictogram size and the content alignment
                        // used for the margin-based overrides further down.
                        var metrics = buttonShape.GetPictogramMetrics(text);
                        var pictogramSize = metrics.PictogramSize;
                        var pictogramAlign = buttonShape.PictogramAlign;
                        var rectangleAlign = metrics.ContentAlignment;

                        // Text margins are only applied in the LeftText branch with Right content
                        // alignment and the RightText branch with Left content alignment.
                        var textMargins = userData!.GetTextMargins();
                        //Position the pictogram
                        if ((pictogramAlign & PictogramAlign.Text) > 0 
                            && string.IsNullOrEmpty(userData.PlainText) 
                            && !userData.HideText)
                        {
                            // A pictogram flagged to follow text, with no plain text and text not
                            // hidden, is centred. Bounds at left 0, width 100 and size 20 give x =
                            // 40.
                            x = bounds.Left + (bounds.Width - pictogramSize) / 2;
                        }
                        else if (pictogramAlign == PictogramAlign.Right)
                        {
                            // Right alignment keeps 12 between pictogram and right edge: right
                            // 100, size 20 gives x = 68.
                            x = bounds.Right - (pictogramSize + 12);
                        }
                        else if (pictogramAlign == PictogramAlign.LeftText)
                        {
                            // Width of the widest text that will be published, so the pictogram
                            // clears every language's text.
                            var maxTextWidth = GetPublishTextWidth(userData, e, text);

                            var absoluteAlign = userData.TextDirection;

                            if (absoluteAlign == TextDirection.Horizontal)
                            {
                                // Centres the group of pictogram, a 12 gap and the text, but never
                                // closer than 12 to the left edge. Left 0, width 200, text 100,
                                // size 20: (200 - 132) / 2 = 34. With text 190 the formula gives
                                // -11, so x is clamped to 12.
                                x = Math.Max(bounds.Left + (bounds.Width - (maxTextWidth + 12 + pictogramSize)) / 2,
                                    bounds.Left + 12);
                            }
                            else if (absoluteAlign == TextDirection.Rotated90)
                            {
                                // For text rotated 90°, Bottom alignment pushes the group to the
                                // right end (no halving), other non-Top alignments centre it, and
                                // Top matches no case so x keeps left + 12.
                                switch (userData is { VerticalAlign: not VerticalAlign.Top })
                                {
                                    case true when userData is { VerticalAlign: VerticalAlign.Bottom }:
                                        x = Math.Max(bounds.Left + (bounds.Width - (maxTextWidth + 12 + pictogramSize)),
                                            bounds.Left + 12);
                                        break;
                                    case true:
                                        x = Math.Max(
                                            bounds.Left + (bounds.Width - (maxTextWidth + 12 + pictogramSize)) / 2,
                                            bounds.Left + 12);
                                        break;
                                }
                            }
                            else if (absoluteAlign == TextDirection.Rotated270)
                            {
                                // Mirrors the 90° case for 270°: Top pushes the group to the right
                                // end, other non-Bottom alignments centre it, and Bottom leaves x
                                // at left + 12.
                                if (userData is { VerticalAlign: not VerticalAlign.Bottom })
                                {
                                    switch (userData.VerticalAlign)
                                    {
                                        case VerticalAlign.Top:
                                            x = Math.Max(
                                                bounds.Left + (bounds.Width - (maxTextWidth + 12 + pictogramSize)),
                                                bounds.Left + 12);
                                            break;
                                        default:
                                            x = Math.Max(
                                                bounds.Left + (bounds.Width - (maxTextWidth + 12 + pictogramSize)) / 2,
                                                bounds.Left + 12);
                                            break;
                                    }
                                }
                            }

                            // Right content alignment overrides the positions above. Bounds are
                            // deflated by the text margins and the pictogram ends 12 before the
                            // text, which ends at the deflated right edge: right 190, text 100,
                            // size 20 gives x = 58.
                            if (rectangleAlign == HorizontalAlignment.Right)
                            {
                                bounds = textMargins.Deflate(bounds);
                                x = bounds.Right - maxTextWidth - 12 - pictogramSize;
                            }
                            
                        }
                        else if (pictogramAlign == PictogramAlign.RightText)
                        {
                            // Mirror of LeftText: the pictogram follows the text, and Math.Min
                            // keeps it at least 12 from the right edge.
                            var textWidth = GetPublishTextWidth(userData, e, text);

                            var absoluteAlign = userData.TextDirection;

                            if (absoluteAlign == TextDirection.Horizontal)
                            {
                                // Right 200, width 200, text 100, size 20: 200 - 34 - 20 = 146,
                                // below the limit 168, so the group spans 34 to 166 with the text
                                // first.
                                x = Math.Min(bounds.Right - (bounds.Width - (textWidth + 12 + pictogramSize)) / 2 - pictogramSize,
                                    bounds.Right - (pictogramSize + 12));
                            }
                            else if (absoluteAlign == TextDirection.Rotated90)
                            {
                                // For 90° text, Bottom puts the pictogram flush with the right
                                // limit, Top uses the unhalved offset, and other alignments centre
                                // the group.
                                if (userData.VerticalAlign == VerticalAlign.Bottom)
                                {
                                    x = bounds.Right - (pictogramSize + 12);
                                }
                                else if (userData.VerticalAlign == VerticalAlign.Top)
                                {
                                    x = Math.Min(bounds.Right - (bounds.Width - (textWidth + 12 + pictogramSize)) - pictogramSize,
                                        bounds.Right - (pictogramSize + 12));
                                }
                                else
                                {
                                    x = Math.Min(bounds.Right - (bounds.Width - (textWidth + 12 + pictogramSize)) / 2 - pictogramSize,
                                        bounds.Right - (pictogramSize + 12));
                                }
                            }
                            else if (absoluteAlign == TextDirection.Rotated270)
                            {
                                // For 270° text the roles flip: Top is flush with the right limit
                                // and Bottom uses the unhalved offset.
                                if (userData.VerticalAlign == VerticalAlign.Top)
                                {
                                    x = bounds.Right - (pictogramSize + 12);
                                }
                                else if (userData.VerticalAlign == VerticalAlign.Bottom)
                                {
                                    x = Math.Min(bounds.Right - (bounds.Width - (textWidth + 12 + pictogramSize)) - pictogramSize,
                                        bounds.Right - (pictogramSize + 12));
                                }
                                else
                                {
                                    x = Math.Min(bounds.Right - (bounds.Width - (textWidth + 12 + pictogramSize)) / 2 - pictogramSize,
                                        bounds.Right - (pictogramSize + 12));
                                }
                            }
                            // Left content alignment overrides: bounds are deflated by the margins
                            // and the pictogram starts 12 after the text, e.g. deflated left 10
                            // and text 100 give x = 122.
                            if (rectangleAlign == HorizontalAlignment.Left)
                            {
                                bounds = textMargins.Deflate(bounds);
                                x = bounds.Left + textWidth + 12;
                            }
                        }

                        // GetBounds takes the unit by reference; the returned source bounds
                        // describe the image's own coordinate space.
                        var unit = GraphicsUnit.Pixel;
                        var bounds2 = drawingImage.GetBounds(ref unit);

                        // The destination is a pictogramSize square at x, centred vertically in
                        // bounds (top 0, height 40, size 20 gives y = 10). Coordinates are
                        // truncated to int before DrawingHelper.ShrinkImageToFit adjusts the
                        // square to the image.
                        var destinationRect = DrawingHelper.ShrinkImageToFit(new Rectangle((int)x,
                                (int)(bounds.Top + (bounds.Height - pictogramSize) / 2), pictogramSize, pictogramSize),
                            bounds2, drawingImage);

                        // Opens a new vector shape so the converted pictogram is kept apart from
                        // the base shape's data.
                        e.VectorData.CreateShape(false);

                        //Get the rotation of the pictogram
                        float rotation = 0.0f;
                        // Rotation comes from the pictogram's attribute and stays 0 when the
                        // pictogram has none.
                        var attribute = PictogramAttribute.GetPictogram(pictogram);
                        if (attribute != null)
                        {
                            rotation = attribute.Rotation;
                        }

                        // The converter writes into e.VectorData using the destination, source
                        // bounds, rotation and resolved colour; Convert performs the work.
                        var myConvFromMeta = new ConvertPictogramToVectorData(e.VectorData,
                            drawingImage as Metafile,
                            destinationRect,
                            bounds2, rotation,
                            pictogramColor);
                        myConvFromMeta.Convert();

                        //Set the text shadow
                        if (buttonShape.TextShadow)
                        {
                            // The shadow is added after the pictogram shape and only when the
                            // button's text shadow is on.
                            e.VectorData.CreateShapeShadow();
                        }
                    }
                    finally
                    {
                        // Disposes the image even if placement or conversion throws.
                        drawingImage.Dispose();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Measures text for pictogram placement. Hidden text, or any output type other than
    /// CombinedIntoOneFolder, uses the natural width of the given text. Otherwise the widest
    /// display text across all publish languages is returned, so one position fits every language's
    /// text.
    /// </summary>
    private static int GetPublishTextWidth(IButtonShape button, VectorDataArgs e, string text)
    {
        if (button.HideText || e.Service.LanguageOutputType != LanguageOutputType.CombinedIntoOneFolder)
        {
            return button.GetNaturalWidth(text);
        }

        // Adds the main language to the configured list and removes duplicates: languages [en, fr]
        // plus main en gives [en, fr].
        var languages = e.Service.PublishSettings.Languages
            .Append(e.Service.PublishSettings.Language)
            .Distinct()
            .ToList();

        // With only one language the passed-in text is measured directly instead of re-fetching
        // display text.
        if (languages.Count == 1)
        {
            return button.GetNaturalWidth(text);
        }

        // Each language's display text is measured and the largest width is kept; the text
        // argument is not used on this path.
        return languages.Max(language => button.GetNaturalWidth(((ITextBoxBase)button)
            .GetDisplayTextForLanguage(language, e.StageObject.DrawingTheme)));
    }

    /// <summary>
    /// Builds the outline from normalized bounds and fills and outlines it. The path is then
    /// transformed against the original e.Bounds and stored with SetPath, so the fill step receives
    /// the untransformed path.
    /// </summary>
    public override void OnPaintAppearance(PaintLayerEventArgs e)
    {
        var path = new GraphicsPath();
        var bounds = e.Bounds.NormalizeRectangle();
        AddToPath(path, bounds);

        FillAndOutlinePath(e, path, bounds);

        TransformPath(path, e.Bounds);

        SetPath(path);
    }

    /// <summary>
    /// Adds the button outline to the path. Bounds with zero or negative width or height after
    /// normalization add nothing.
    /// </summary>
    public override void AddToPath(GraphicsPath path, RectangleF bounds)
    {
        var adjustedBounds = bounds.NormalizeRectangle();
        if (adjustedBounds.Width <= 0 || adjustedBounds.Height <= 0)
        {
            return;
        }

        var button = Shape as IButtonShape;

        // Pill outline: two half-ellipses whose width is min(36, bounds width) and whose height is
        // the full bounds height. For 200 by 40 this gives a left arc 36 wide at x 0 and a right
        // arc at x 164, joined by straight edges.
        if (button!.IsPill)
        {
            const int maxRadius = 36;
            var radius = Math.Min(maxRadius, adjustedBounds.Width);
            if (radius <= 0)
            {
                path.AddRectangle(adjustedBounds);
                return;
            }

            //Left half
            path.AddArc(adjustedBounds.Left, adjustedBounds.Top,
                radius, adjustedBounds.Height, 90, 180);
            //Right half
            path.AddArc(adjustedBounds.Right - radius, adjustedBounds.Top,
                radius, adjustedBounds.Height, 270, 180);

            // Closing the figure joins the two arcs into a single closed outline.
            path.CloseAllFigures();
        }
        else
        {
            // Explicit rounded corners take precedence and receive the raw bounds, not the
            // normalized ones; the early return skips CloseAllFigures here.
            if (Shape.RoundedCorners != null)
            {
                RoundedCornersShapeRenderer.AddRoundedRectanglePath(path, bounds, Shape.RoundedCorners);
                return;
            }

            // The corner radius scales with Scale; a radius of zero or the IsRect flag gives a
            // plain rectangle.
            var cornerRadiusF = DefaultCornerRadius * Scale;
            if (cornerRadiusF == 0 || button.IsRect)
            {
                path.AddRectangle(adjustedBounds);
            }
            else if (cornerRadiusF >= Math.Min(adjustedBounds.Width, adjustedBounds.Height) / 2)
            {
                //Create an oval with the shorter length as the major axis
                if (adjustedBounds.Width > adjustedBounds.Height)
                {
                    // The radius reaches half the shorter side, so the corner arcs would meet.
                    // With Scale 1, bounds 30 by 8 give 5 ≥ 4, and the outline becomes semicircles
                    // of diameter 8 at each end.
                    var minorLengthX = adjustedBounds.Height;
                    var sizeL = new SizeF(minorLengthX, minorLengthX);

                    //Left half
                    var arc1 = new RectangleF(adjustedBounds.Location, sizeL);
                    path.AddArc(arc1, 90, 180);

                    //Right half
                    arc1.X = adjustedBounds.Right - minorLengthX;
                    path.AddArc(arc1, 270, 180);
                }
                else if (adjustedBounds.Width < adjustedBounds.Height)
                {
                    // Taller than wide: semicircles of diameter equal to the width cap the top and
                    // bottom.
                    var sizeT = new SizeF(adjustedBounds.Width, adjustedBounds.Width);

                    //Top half
                    var arc1 = new RectangleF(adjustedBounds.Location, sizeT);
                    path.AddArc(arc1, 180, 180);

                    //Bottom half
                    arc1.Y = adjustedBounds.Bottom - adjustedBounds.Width;
                    path.AddArc(arc1, 0, 180);
                }
                else
                {
                    //Shape is a circle
                    path.AddEllipse(adjustedBounds);
                }
            }
            else
            {
                // Four quarter arcs are added clockwise from the top-right, each in a 2r by 2r
                // box. The right and bottom arcs are pulled in by an extra 1: bounds 0,0,100,40 at
                // radius 5 give right = 89 and bottom = 29.
                const float adjustment = 1F;
                var width = cornerRadiusF * 2;
                var height = cornerRadiusF * 2;

                var left = adjustedBounds.Left;
                var right = adjustedBounds.Left + adjustedBounds.Width - (width + adjustment);
                var top = adjustedBounds.Top;
                var bottom = adjustedBounds.Top + adjustedBounds.Height - (height + adjustment);

                path.AddArc(right, top, width, height, 270, 90);

                path.AddArc(right, bottom, width, height, 360, 90);

                path.AddArc(left, bottom, width, height, 90, 90);

                path.AddArc(left, top, width, height, 180, 90);
            }

            // Closes the figure so the straight edges between corner arcs are drawn.
            path.CloseAllFigures();
        }
    }

    /// <summary>
    /// Built on the first access through the property below and reused afterwards.
    /// </summary>
    private static Dictionary<Guid, ButtonStyle>? quickStyleToButtonStyleDictionary;

    private static Dictionary<Guid, ButtonStyle> QuickStyleToButtonStyleDictionary =>
        quickStyleToButtonStyleDictionary ??= CreateQuickStyleToButtonStyleDictionary();

    /// <summary>
    /// Maps each quick style GUID to its button style. Every style group lists nine entries: Dark1,
    /// Light1, Accent1 to Accent6 and Custom1.
    /// </summary>
    private static Dictionary<Guid, ButtonStyle> CreateQuickStyleToButtonStyleDictionary()
    {
        // Flat styles = ButtonStyle.Flat (7)
        // Style1 = ButtonStyle.Style1 (1)
        // Style2 = ButtonStyle.Style2 (2)
        // Style3 = ButtonStyle.Style3 (3)
        return new Dictionary<Guid, ButtonStyle>
        {
            // ButtonStyle.Flat = 7
            [QuickStyles.ButtonFlatDark1] = ButtonStyle.Flat,
            [QuickStyles.ButtonFlatLight1] = ButtonStyle.Flat,
            [QuickStyles.ButtonFlatAccent1] = ButtonStyle.Flat,
            [QuickStyles.ButtonFlatAccent2] = ButtonStyle.Flat,
            [QuickStyles.ButtonFlatAccent3] = ButtonStyle.Flat,
            [QuickStyles.ButtonFlatAccent4] = ButtonStyle.Flat,
            [QuickStyles.ButtonFlatAccent5] = ButtonStyle.Flat,
            [QuickStyles.ButtonFlatAccent6] = ButtonStyle.Flat,
            [QuickStyles.ButtonFlatCustom1] = ButtonStyle.Flat,
            // ButtonStyle.Style1 = 1
            [QuickStyles.ButtonStyle1Dark1] = ButtonStyle.Style1,
            [QuickStyles.ButtonStyle1Light1] = ButtonStyle.Style1,
            [QuickStyles.ButtonStyle1Accent1] = ButtonStyle.Style1,
            [QuickStyles.ButtonStyle1Accent2] = ButtonStyle.Style1,
            [QuickStyles.ButtonStyle1Accent3] = ButtonStyle.Style1,
            [QuickStyles.ButtonStyle1Accent4] = ButtonStyle.Style1,
            [QuickStyles.ButtonStyle1Accent5] = ButtonStyle.Style1,
            [QuickStyles.ButtonStyle1Accent6] = ButtonStyle.Style1,
            [QuickStyles.ButtonStyle1Custom1] = ButtonStyle.Style1,
            // ButtonStyle.Style2 = 2
            [QuickStyles.ButtonStyle2Dark1] = ButtonStyle.Style2,
            [QuickStyles.ButtonStyle2Light1] = ButtonStyle.Style2,
            [QuickStyles.ButtonStyle2Accent1] = ButtonStyle.Style2,
            [QuickStyles.ButtonStyle2Accent2] = ButtonStyle.Style2,
            [QuickStyles.ButtonStyle2Accent3] = ButtonStyle.Style2,
            [QuickStyles.ButtonStyle2Accent4] = ButtonStyle.Style2,
            [QuickStyles.ButtonStyle2Accent5] = ButtonStyle.Style2,
            [QuickStyles.ButtonStyle2Accent6] = ButtonStyle.Style2,
            [QuickStyles.ButtonStyle2Custom1] = ButtonStyle.Style2,
            // ButtonStyle.Style3 = 3
            [QuickStyles.ButtonStyle3Dark1] = ButtonStyle.Style3,
            [QuickStyles.ButtonStyle3Light1] = ButtonStyle.Style3,
            [QuickStyles.ButtonStyle3Accent1] = ButtonStyle.Style3,
            [QuickStyles.ButtonStyle3Accent2] = ButtonStyle.Style3,
            [QuickStyles.ButtonStyle3Accent3] = ButtonStyle.Style3,
            [QuickStyles.ButtonStyle3Accent4] = ButtonStyle.Style3,
            [QuickStyles.ButtonStyle3Accent5] = ButtonStyle.Style3,
            [QuickStyles.ButtonStyle3Accent6] = ButtonStyle.Style3,
            [QuickStyles.ButtonStyle3Custom1] = ButtonStyle.Style3,
            // ButtonStyle.PillFlat = 8
            [QuickStyles.PillFlatDark1] = ButtonStyle.PillFlat,
            [QuickStyles.PillFlatLight1] = ButtonStyle.PillFlat,
            [QuickStyles.PillFlatAccent1] = ButtonStyle.PillFlat,
            [QuickStyles.PillFlatAccent2] = ButtonStyle.PillFlat,
            [QuickStyles.PillFlatAccent3] = ButtonStyle.PillFlat,
            [QuickStyles.PillFlatAccent4] = ButtonStyle.PillFlat,
            [QuickStyles.PillFlatAccent5] = ButtonStyle.PillFlat,
            [QuickStyles.PillFlatAccent6] = ButtonStyle.PillFlat,
            [QuickStyles.PillFlatCustom1] = ButtonStyle.PillFlat,
            // ButtonStyle.PillStyle1 = 4
            [QuickStyles.PillStyle1Dark1] = ButtonStyle.PillStyle1,
            [QuickStyles.PillStyle1Light1] = ButtonStyle.PillStyle1,
            [QuickStyles.PillStyle1Accent1] = ButtonStyle.PillStyle1,
            [QuickStyles.PillStyle1Accent2] = ButtonStyle.PillStyle1,
            [QuickStyles.PillStyle1Accent3] = ButtonStyle.PillStyle1,
            [QuickStyles.PillStyle1Accent4] = ButtonStyle.PillStyle1,
            [QuickStyles.PillStyle1Accent5] = ButtonStyle.PillStyle1,
            [QuickStyles.PillStyle1Accent6] = ButtonStyle.PillStyle1,
            [QuickStyles.PillStyle1Custom1] = ButtonStyle.PillStyle1,
            // ButtonStyle.PillStyle2 = 5
            [QuickStyles.PillStyle2Dark1] = ButtonStyle.PillStyle2,
            [QuickStyles.PillStyle2Light1] = ButtonStyle.PillStyle2,
            [QuickStyles.PillStyle2Accent1] = ButtonStyle.PillStyle2,
            [QuickStyles.PillStyle2Accent2] = ButtonStyle.PillStyle2,
            [QuickStyles.PillStyle2Accent3] = ButtonStyle.PillStyle2,
            [QuickStyles.PillStyle2Accent4] = ButtonStyle.PillStyle2,
            [QuickStyles.PillStyle2Accent5] = ButtonStyle.PillStyle2,
            [QuickStyles.PillStyle2Accent6] = ButtonStyle.PillStyle2,
            [QuickStyles.PillStyle2Custom1] = ButtonStyle.PillStyle2,
            // ButtonStyle.PillStyle3 = 6
            [QuickStyles.PillStyle3Dark1] = ButtonStyle.PillStyle3,
            [QuickStyles.PillStyle3Light1] = ButtonStyle.PillStyle3,
            [QuickStyles.PillStyle3Accent1] = ButtonStyle.PillStyle3,
            [QuickStyles.PillStyle3Accent2] = ButtonStyle.PillStyle3,
            [QuickStyles.PillStyle3Accent3] = ButtonStyle.PillStyle3,
            [QuickStyles.PillStyle3Accent4] = ButtonStyle.PillStyle3,
            [QuickStyles.PillStyle3Accent5] = ButtonStyle.PillStyle3,
            [QuickStyles.PillStyle3Accent6] = ButtonStyle.PillStyle3,
            [QuickStyles.PillStyle3Custom1] = ButtonStyle.PillStyle3,
            // ButtonStyle.RectFlat = 9
            [QuickStyles.RectFlatDark1] = ButtonStyle.RectFlat,
            [QuickStyles.RectFlatLight1] = ButtonStyle.RectFlat,
            [QuickStyles.RectFlatAccent1] = ButtonStyle.RectFlat,
            [QuickStyles.RectFlatAccent2] = ButtonStyle.RectFlat,
            [QuickStyles.RectFlatAccent3] = ButtonStyle.RectFlat,
            [QuickStyles.RectFlatAccent4] = ButtonStyle.RectFlat,
            [QuickStyles.RectFlatAccent5] = ButtonStyle.RectFlat,
            [QuickStyles.RectFlatAccent6] = ButtonStyle.RectFlat,
            [QuickStyles.RectFlatCustom1] = ButtonStyle.RectFlat,
            // ButtonStyle.RectStyle1 = 10
            [QuickStyles.RectStyle1Dark1] = ButtonStyle.RectStyle1,
            [QuickStyles.RectStyle1Light1] = ButtonStyle.RectStyle1,
            [QuickStyles.RectStyle1Accent1] = ButtonStyle.RectStyle1,
            [QuickStyles.RectStyle1Accent2] = ButtonStyle.RectStyle1,
            [QuickStyles.RectStyle1Accent3] = ButtonStyle.RectStyle1,
            [QuickStyles.RectStyle1Accent4] = ButtonStyle.RectStyle1,
            [QuickStyles.RectStyle1Accent5] = ButtonStyle.RectStyle1,
            [QuickStyles.RectStyle1Accent6] = ButtonStyle.RectStyle1,
            [QuickStyles.RectStyle1Custom1] = ButtonStyle.RectStyle1,
            // ButtonStyle.RectStyle2 = 11
            [QuickStyles.RectStyle2Dark1] = ButtonStyle.RectStyle2,
            [QuickStyles.RectStyle2Light1] = ButtonStyle.RectStyle2,
            [QuickStyles.RectStyle2Accent1] = ButtonStyle.RectStyle2,
            [QuickStyles.RectStyle2Accent2] = ButtonStyle.RectStyle2,
            [QuickStyles.RectStyle2Accent3] = ButtonStyle.RectStyle2,
            [QuickStyles.RectStyle2Accent4] = ButtonStyle.RectStyle2,
            [QuickStyles.RectStyle2Accent5] = ButtonStyle.RectStyle2,
            [QuickStyles.RectStyle2Accent6] = ButtonStyle.RectStyle2,
            [QuickStyles.RectStyle2Custom1] = ButtonStyle.RectStyle2,
            // ButtonStyle.RectStyle3 = 12
            [QuickStyles.RectStyle3Dark1] = ButtonStyle.RectStyle3,
            [QuickStyles.RectStyle3Light1] = ButtonStyle.RectStyle3,
            [QuickStyles.RectStyle3Accent1] = ButtonStyle.RectStyle3,
            [QuickStyles.RectStyle3Accent2] = ButtonStyle.RectStyle3,
            [QuickStyles.RectStyle3Accent3] = ButtonStyle.RectStyle3,
            [QuickStyles.RectStyle3Accent4] = ButtonStyle.RectStyle3,
            [QuickStyles.RectStyle3Accent5] = ButtonStyle.RectStyle3,
            [QuickStyles.RectStyle3Accent6] = ButtonStyle.RectStyle3,
            [QuickStyles.RectStyle3Custom1] = ButtonStyle.RectStyle3,
        };
    }

    /// <summary>
    /// Unknown quick style GUIDs fall back to Flat.
    /// </summary>
    public static ButtonStyle QuickStyleToButtonStyle(IQuickStyle quickStyle)
    {
        return QuickStyleToButtonStyleDictionary.TryGetValue(quickStyle.Guid, out var style)
            ? style
            : ButtonStyle.Flat;
    }

    #region construction and destruction

    /// <summary>
    /// Creates a renderer bound to the given shape.
    /// </summary>
    public ButtonShapeRenderer(IShape shape)
        : base(shape)
    {
    }

    /// <summary>
    /// Copies from another renderer with the given copy options; all state is held by the base
    /// class.
    /// </summary>
    public ButtonShapeRenderer(ButtonShapeRenderer other, CopyOptions copyOptions)
        : base(other, copyOptions)
    {
    }

    /// <summary>
    /// Restores a renderer from its XML element.
    /// </summary>
    public ButtonShapeRenderer(XElement xelement, IXContext context)
        : base(xelement, context)
    {
    }

    /// <summary>
    /// Deserialization constructor required by the Serializable attribute; state is restored by the
    /// base class.
    /// </summary>
    protected ButtonShapeRenderer(SerializationInfo info, StreamingContext context) : base(info, context)
    {
    }

    #endregion construction and destruction
}
