/*
 * Applies a ribbon gallery's hovered setting to a fixed list of shapes and puts the shapes back
 * when reverted. The chained two-argument constructor first snapshots every shape's appearance.
 * Each overload then changes one kind of property through ForEach, so the preview edits are made
 * with undo registration off. The rotation and recolor-variation overloads also keep whole-shape
 * snapshots, and Revert restores from those when any exist.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using Zaldaren.Enums;
using Zaldaren.Model;
using Zaldaren.Ribbon.Items;

namespace Zaldaren.Design.UI.Ribbon;

public sealed class ShapeLivePreviewOperation : RibbonLivePreviewOperation
{
    readonly IReadOnlyList<IShape> shapes;
    /// <summary>
    /// Runs the action on each shape in list order inside the scope returned by
    /// DisableUndoRegistration, so the edits are not recorded as undo steps. When UndoManager is
    /// null the using statement gets null and the loop runs with no scope.
    /// </summary>
    void ForEach(Action<IShape> shapeAction)
    {
        using (this.UndoManager?.DisableUndoRegistration())
        {
            foreach (var shape in shapes)
            {
                shapeAction(shape);
            }
        }
    }
        
    /// <summary>
    /// Appearance snapshots keyed by shape instance. They are filled for every shape by the
    /// two-argument constructor, which all other overloads chain to, and Revert uses them when
    /// shapestates is empty.
    /// </summary>
    readonly Hashtable appearances = new();
    /// <summary>
    /// Whole-shape snapshots keyed by shape. Only the rotate overload fills them, and the
    /// recolor-variation overload fills them for picture shapes only. Any entry here switches
    /// Revert to full-state restores.
    /// </summary>
    readonly Hashtable shapestates = new();
    public ShapeLivePreviewOperation(LivePreviewEventArgs e, IReadOnlyList<IShape> shapes) : base(e)
    {
        this.shapes = shapes;
        foreach (var shape in shapes)
        {
            appearances[shape] = shape.Appearance.Save();
        }
    }

    public ShapeLivePreviewOperation(LivePreviewEventArgs e, IReadOnlyList<IShape> shapes, FillType fillType, ThemeColor fillColor) : this(e,shapes)
    {
        ForEach((shape) =>
        {
            shape.Appearance.FillType = fillType;
            shape.Appearance.SolidFill.Color = fillColor;
        });

    }

    public ShapeLivePreviewOperation(LivePreviewEventArgs e, IReadOnlyList<IShape> shapes, FillType fillType, string fileName) : this(e,shapes)
    {
        ForEach((shape) =>
        {
            shape.Appearance.FillType = fillType;
            shape.Appearance.PictureFill.Tile = true;
            shape.Appearance.PictureFill.Image = Image.FromFile(fileName);
        });

    }

    public ShapeLivePreviewOperation(LivePreviewEventArgs e, IReadOnlyList<IShape> shapes, FillType fillType, GradientType type, int angle, ThemeColor color1, ThemeColor color2, ThemeColor color3) : this(e,shapes)
    {
        ForEach((shape) =>
        {
            shape.Appearance.FillType = fillType;
            shape.Appearance.GradientFill.Type = type;
            shape.Appearance.GradientFill.Angle = angle;
            // Builds a three-stop gradient at positions 0, 50 and 100, so color2 sits exactly
            // midway between color1 and color3.
            shape.Appearance.GradientFill.SetStops(
                new ValueTuple<int, ThemeColor>(0, color1),
                new ValueTuple<int, ThemeColor>(50, color2),
                new ValueTuple<int, ThemeColor>(100, color3));
        });
    }

    public ShapeLivePreviewOperation(LivePreviewEventArgs e, IReadOnlyList<IShape> shapes, LineType lineType, ThemeColor lineColor) : this(e,shapes)
    {
        ForEach((shape) =>
        {
            shape.Appearance.LineType = lineType;
            shape.Appearance.SolidLine.Color = lineColor;
        });

    }

    public ShapeLivePreviewOperation(LivePreviewEventArgs e, IReadOnlyList<IShape> shapes, ReflectionType reflectionType) : this(e,shapes)
    {
        ForEach((shape) =>
        {
            shape.Appearance.ReflectionType = reflectionType;
        });

    }

    public ShapeLivePreviewOperation(LivePreviewEventArgs e, IReadOnlyList<IShape> shapes, GlowType glowType) : this(e,shapes)
    {
        ForEach((shape) =>
        {
            // Glow goes through GetAppearance, so a widget that supplies its own appearance for
            // the shape receives the change instead of shape.Appearance.
            GetAppearance(e.Widget, shape).GlowType = glowType;
        });

    }

    public ShapeLivePreviewOperation(LivePreviewEventArgs e, IReadOnlyList<IShape> shapes, SoftEdgeType softEdgeType) : this(e,shapes)
    {
        ForEach((shape) =>
        {
            shape.Appearance.SoftEdgeType = softEdgeType;
        });

    }

    /// <summary>
    /// The brightness, contrast and recolor overloads only touch shapes that implement
    /// IPictureFormat; other selected shapes are left as they are.
    /// </summary>
    public ShapeLivePreviewOperation(LivePreviewEventArgs e, IReadOnlyList<IShape> shapes, PictureBrightness brightness) : this(e,shapes)
    {
        ForEach((shape) =>
        {
            if (shape is IPictureFormat pictureFormat)
            {
                pictureFormat.Brightness = brightness;
            }
        });
    }
    public ShapeLivePreviewOperation(LivePreviewEventArgs e, IReadOnlyList<IShape> shapes, PictureContrast contrast) : this(e,shapes)
    {
        ForEach((shape) =>
        {
            if (shape is IPictureFormat pictureFormat)
            {
                pictureFormat.Contrast = contrast;
            }
        });
    }

    public ShapeLivePreviewOperation(LivePreviewEventArgs e, IReadOnlyList<IShape> shapes, PictureRecolor recolor) : this(e, shapes)
    {
        ForEach((shape) =>
        {
            if (shape is IPictureFormat pictureFormat)
            {
                pictureFormat.Recolor = recolor;
            }
        });
    }

    public ShapeLivePreviewOperation(LivePreviewEventArgs e, IReadOnlyList<IShape> shapes, PictureRecolor recolor, ThemeColor color) : this(e, shapes)
    {
        // The running preview is cancelled before any snapshot is taken. Each picture shape's
        // state is then saved before its RecolorVariation is assigned, so the snapshot holds the
        // state from before the preview.
        LivePreview.CancelLivePreview();
        ForEach((shape) =>
        {
            if (shape is IPictureFormat pictureFormat)
            {
                shapestates[shape] = shape.Save();
                pictureFormat.RecolorVariation = color;
            }
        });
    }

    public ShapeLivePreviewOperation(LivePreviewEventArgs e, IReadOnlyList<IShape> shapes, float lineWeight) : this(e,shapes)
    {
        ForEach((shape) =>
        {
            shape.Appearance.LineStyle.LineWidth = lineWeight;
        });
    }

    public ShapeLivePreviewOperation(LivePreviewEventArgs e, IReadOnlyList<IShape> shapes, DashType dashType) : this(e,shapes)
    {


        ForEach((shape) =>
        {
            shape.Appearance.LineStyle.LineDashType = dashType;
        });
    }

    public ShapeLivePreviewOperation(LivePreviewEventArgs e, IReadOnlyList<IShape> shapes, IQuickStyle quickStyle) : this(e,shapes)
    {
        ForEach((shape) =>
        {
            shape.Appearance.QuickStyle = quickStyle;
            shape.MakeDirty(true);
        });
    }

    public ShapeLivePreviewOperation(LivePreviewEventArgs e, IReadOnlyList<IShape> shapes, IBackgroundStyle backgroundStyle) : this(e,shapes)
    {
        ForEach((shape) =>
        {
            shape.Appearance.CopyFrom(backgroundStyle);
            shape.MakeDirty(true);
        });
    }

    /// <summary>
    /// Returns the appearance to edit. This is shape.Appearance by default, or what the preview
    /// widget returns when it implements ILivePreviewAppearanceProvider. Only the glow and shadow
    /// overloads use it.
    /// </summary>
    IAppearance GetAppearance(WidgetBase previewItem, IShape shape)
    {
        var shapeAppearance = shape.Appearance;
        if (previewItem is ILivePreviewAppearanceProvider previewProvider)
        {
            shapeAppearance = previewProvider.GetAppearance(shape);
        }
        return shapeAppearance;
    }

    public ShapeLivePreviewOperation(LivePreviewEventArgs e, IReadOnlyList<IShape> shapes, ShadowPreset shadowPreset) : this(e,shapes)
    {
        ForEach((shape) =>
        {
            GetAppearance(e.Widget, shape).Shadow.Preset = shadowPreset;
            shape.MakeDirty(true);
        });
    }

    public ShapeLivePreviewOperation(LivePreviewEventArgs e, IReadOnlyList<IShape> shapes, RotatePreview rotatePreview) : this(e,shapes)
    {
        // Full snapshots of every shape are taken before rotating, because this change touches
        // Location and Rotation rather than the appearance.
        LivePreview.CancelLivePreview();
        foreach (var shape in this.shapes)
        {
            shapestates[shape] = shape.Save();
        }
        ForEach((shape) =>
        {
            switch (rotatePreview)
            {
                // Right adds 90 and Left subtracts 90 with no wrapping, so a rotation of 300
                // turned right becomes 390.
                case RotatePreview.Right:
                    shape.Rotation += 90;
                    break;
                case RotatePreview.Left:
                    shape.Rotation -= 90;
                    break;
                // Swapping Top and Bottom in FromLTRB gives a negative height. A rectangle at (10,
                // 20) sized 100 by 50 becomes Y 70, Height -50, and a rotation of 30 becomes 150.
                case RotatePreview.FlipVertical:
                    var location = shape.Location;
                    shape.Location = RectangleF.FromLTRB(location.Left, location.Bottom, location.Right, location.Top);
                    shape.Rotation = 180 - shape.Rotation;
                    break;
                // The same is done on the x axis: that rectangle becomes X 110, Width -100, and
                // rotation again maps r to 180 - r.
                case RotatePreview.FlipHorizontal:
                    var location1 = shape.Location;
                    shape.Location = RectangleF.FromLTRB(location1.Right, location1.Top, location1.Left, location1.Bottom);
                    shape.Rotation = 180 - shape.Rotation;
                    break;


            }
        });
    }
        
    /// <summary>
    /// Restores every shape and marks it dirty. If any whole-shape snapshot exists, all shapes
    /// restore from shapestates; otherwise each gets its saved appearance back. This also runs
    /// through ForEach, so the restores are not registered as undo steps.
    /// </summary>
    protected internal override void Revert()
    {
        ForEach((shape) =>
        {
            if (shapestates.Count > 0)
            {
                shape.Restore(shapestates[shape] as IHistoryState);
            }
            else
            {
                shape.Appearance.Restore(appearances[shape] as IHistoryState);
            }
            shape.MakeDirty(true);
        });


    }
}
