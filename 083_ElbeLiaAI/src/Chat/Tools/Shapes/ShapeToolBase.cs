/*
 * Copies the values a chat tool request holds in a shape model onto a shape on the slide, one
 * group of properties per method, and then reports the outcome. Each value goes through
 * SetProperty together with a setter lambda. Size, position, fill, line cap and join, rotation,
 * index, timing, alt text and animations are written to the shape itself. Line colour, type,
 * weight, compound and dash settings and rounded corner radii are written to FormatterContext
 * instead. SetAnimations ends by invalidating the slide timeline, and Success groups the per-shape
 * results under the slide id.
 */
using System.Linq;
using System;
using System.Collections.Generic;
using System.Drawing;
using Zaldaren.Collections;
using Zaldaren.Design;
using Zaldaren.Design.Animations;
using Zaldaren.Design.UI;
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Enums;
using ElbeLia.AI.Chat.ProjectModel;
using ElbeLia.AI.Chat.Tools.Shapes.Results;
using Zaldaren.Timeline;
using Zaldaren.Timeline.Model;

namespace ElbeLia.AI.Chat.Tools.Shapes;

/// <summary>
/// T is passed through to SyncToolBase unchanged, and storylineContext is kept as a captured
/// primary constructor parameter that only SetAnimations reads.
/// </summary>
internal abstract class ShapeToolBase<T>(
    ProjectModelHelper projectModelHelper,
    IStorylineContext storylineContext) : SyncToolBase<T>
{
    protected ProjectModelHelper ProjectModelHelper { get; } = projectModelHelper;

    /// <summary>
    /// The same shapeToolResults list is handed to two parameters of ShapesToolGroupedResult, along
    /// with true and the slide id.
    /// </summary>
    protected IToolResult Success(
        string slideId,
        IList<ShapeToolResult> shapeToolResults) =>
        new ShapesToolGroupedResult(
            true,
            shapeToolResults,
            slideId,
            shapeToolResults);

    protected void SetSizeAndLocation(ShapeModelBase? model, IShape shape)
    {
        // Set the size and location of the shape
        if (model != null
            && (model.X.HasValue
                || model.Y.HasValue
                || model.Width.HasValue
                || model.Height.HasValue))
        {
            // RectangleF is a struct, so this is a copy; the lambdas below change only this local,
            // and the later assignment is what writes the result back to the shape.
            RectangleF currentLocation = shape.Location;

            // Fields with no value in the model keep the shape's current value, so a request
            // carrying only Width = 200 changes the width and leaves X, Y and Height as they were.
            SetProperty(model.X, v => currentLocation.X = GetNullableValue(v));
            SetProperty(model.Y, v => currentLocation.Y = GetNullableValue(v));
            SetProperty(model.Width, v => currentLocation.Width = GetNullableValue(v));
            SetProperty(model.Height, v => currentLocation.Height = GetNullableValue(v));

            // Update the shape location
            shape.Location = currentLocation;
        }
    }


    protected void SetAppearance(ShapeModelBase? model, IShape shape)
    {
        // Set the fill and line appearance of the shape
        if (model != null)
        {
            // Fill colour is resolved through ProjectModelHelper.GetThemeColor and set directly on
            // the shape, while the line colour below goes to FormatterContext.
            SetProperty(
                ProjectModelHelper.GetThemeColor(
                    model.Appearance?.SolidFill),
                v => shape.Appearance.SolidFill.Color = GetNullableValue(v));

            SetProperty(
                ProjectModelHelper.GetThemeColor(
                    model.Appearance?.SolidLine),
                v => FormatterContext.LineColor = GetNullableValue(v));

            SetProperty(
                model.Appearance?.SolidLineTransparency,
                v =>
                {
                    // The requested value is read as a percentage, so 25 gives 100000 -
                    // round(100000 * 0.25) = 75000. A null value would default to 100 and give 0.
                    int transparency =
                        100000 - (int)Math.Round(
                            100000 *
                            (v.GetValueOrDefault(100) / 100.0f));
                    // Rebuilds the line color from the solid line color requested just above, or
                    // from the shape's current line color when none is requested, so the new
                    // transparency keeps that hue.
                    FormatterContext.LineColor = ThemeColor.FromColor(
                        ProjectModelHelper.GetThemeColor(model.Appearance?.SolidLine)
                            ?? shape.Appearance.SolidLine.Color,
                        transparency);
                });

            // Line type, compound type, weight and dash type are all routed through
            // FormatterContext rather than set on shape.Appearance.
            SetProperty(
                model.Appearance?.LineType,
                v => FormatterContext.LineType = GetNullableValue(v));
            SetProperty(
                model.Appearance?.LineStyle?.LineCompoundType,
                v => FormatterContext.LineCompoundType = GetNullableValue(v));
            SetProperty(
                model.Appearance?.LineStyle?.LineWidth,
                v => FormatterContext.LineWeight = GetNullableValue(v));
            SetProperty(
                model.Appearance?.LineStyle?.LineDashType,
                v => FormatterContext.LineDashType = GetNullableValue(v));

            // Cap and join types, unlike the other line settings, are written directly to the
            // shape's line style.
            SetProperty(
                model.Appearance?.LineStyle?.LineCapType,
                v => shape.Appearance.LineStyle.LineCapType = GetNullableValue(v));
            SetProperty(
                model.Appearance?.LineStyle?.LineJoinType,
                v => shape.Appearance.LineStyle.LineJoinType = GetNullableValue(v));
        }
    }

    protected void SetMiscellaneousProperties(ShapeModelBase? model, IShape shape)
    {
        if (model != null)
        {
            SetProperty(
                model.TypeName,
                v => shape.TypeName = v);
            SetProperty(
                model.Rotation,
                v => shape.Rotation = GetNullableValue(v));
            SetProperty(
                model.ZIndex,
                v => shape.Index = GetNullableValue(v));
            // Start time, duration, ShowUntilEnd and AlwaysShow are each passed a condition that
            // the shape has no children. The two millisecond values are cast to int before
            // assignment.
            SetProperty(
                model.StartTimeMilliseconds,
                v => shape.StartTime = (int)GetNullableValue(v),
                () => !shape.HasChildren);
            SetProperty(
                model.DurationMilliseconds,
                v => shape.Duration = (int)GetNullableValue(v),
                () => !shape.HasChildren);
            SetProperty(
                model.ShowUntilEnd,
                v => shape.ShowUntilEnd = GetNullableValue(v),
                () => !shape.HasChildren);
            SetProperty(
                model.AlwaysShow,
                v => shape.AlwaysShow = GetNullableValue(v),
                () => !shape.HasChildren);
        }
    }

    protected void SetAltText(ShapeModelBase? model, IShape shape)
    {
        if (model != null)
        {
            SetProperty(
                model.AltText,
                v => shape.AltText = v);
        }
    }

    /// <summary>
    /// The percentage flag is stored in FormatterContext before any radius is written, so it is in
    /// place for the radii that follow.
    /// </summary>
    protected void SetRoundedCorners(RoundedCornersModel? model, IShape shape)
    {
        if (model != null)
        {
            bool usePercentages = model.UsePercentages;
            FormatterContext.ShapeRoundedCornersUsePercentages = usePercentages;


            // When All has a value, the four per-corner values in the model are not read at all.
            if (model.All.HasValue)
            {
                SetProperty(
                    model.All,
                    v => FormatterContext.ShapeRoundedCornerRadiusAll = GetCornerRadiusValue(v, usePercentages));
            }
            else
            {
                SetProperty(
                    model.TopLeft,
                    v => FormatterContext.ShapeRoundedCornerRadiusTopLeft = GetCornerRadiusValue(v, usePercentages));
                SetProperty(
                    model.TopRight,
                    v => FormatterContext.ShapeRoundedCornerRadiusTopRight = GetCornerRadiusValue(v, usePercentages));
                SetProperty(
                    model.BottomLeft,
                    v => FormatterContext.ShapeRoundedCornerRadiusBottomLeft = GetCornerRadiusValue(v, usePercentages));
                SetProperty(
                    model.BottomRight,
                    v => FormatterContext.ShapeRoundedCornerRadiusBottomRight = GetCornerRadiusValue(v, usePercentages));
            }
        }
    }

    /// <summary>
    /// With percentages on, a radius of 50 becomes 0.5. With them off, the value is returned as
    /// given.
    /// </summary>
    private float GetCornerRadiusValue(float? radius, bool usePercentages)
    {
        if (!usePercentages)
        {
            return GetNullableValue(radius);
        }

        return GetNullableValue(radius) / 100f;
    }

    /// <summary>
    /// Each animation kind is applied only when the shape reports it supports that kind.
    /// </summary>
    protected void SetAnimations(ShapeModelBase? model, IShape shape)
    {
        if (model != null)
        {
            if (shape.SupportsEntranceAnimation)
            {
                SetProperty(
                    model.EntranceAnimation,
                    v =>
                    {
                        // The second argument to CreateAnimation is false for the entrance
                        // animation and true for the exit animation below. The animation's own
                        // properties are filled in afterwards by ProjectModelHelper.
                        shape.Animations.Entrance =
                            AnimationCreator.CreateAnimation(v.Type, false);
                        ProjectModelHelper.SetEntranceOrExitAnimationProperties(
                            shape.Animations.Entrance, v);
                    });
            }

            if (shape.SupportsExitAnimation)
            {
                SetProperty(
                    model.ExitAnimation,
                    v =>
                    {
                        shape.Animations.Exit =
                            AnimationCreator.CreateAnimation(v.Type, true);
                        ProjectModelHelper.SetEntranceOrExitAnimationProperties(
                            shape.Animations.Exit, v);
                    });
            }

            if (shape.SupportsEmphasisAnimation)
            {
                // The callback ignores its argument and passes the whole model.EmphasisAnimations
                // collection, together with true, to SetEmphasisAnimationProperties.
                SetProperty(
                    model.EmphasisAnimations,
                    _ =>
                    {
                        ProjectModelHelper.SetEmphasisAnimationProperties(
                            shape, model.EmphasisAnimations, true);
                    });
            }

            // This runs for every non-null model, whether or not any animation value was present.
            storylineContext.SlideView.Timeline.Invalidate(true);
        }
    }
}
