/*
 * Builds and caches the built-in picture style presets. Each private Create method makes a new
 * style from a fixed Guid, names it from resources, sets its fill, line, shadow, 3D, reflection or
 * soft-edge values, and appends it to Styles. Collection order therefore equals call order.
 * CreateDefaults runs eleven of these creators in a fixed sequence. Load builds that set once and
 * hands the same instance back on every later call, so edits made through it are seen by all
 * callers.
 */
using System;
using System.Drawing;
using Zaldaren.Design.Properties;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Shapes.Simple.Rectangles;
using Zaldaren.Enums;

namespace Zaldaren.Design;

/// <summary>
/// Holds one PictureStyleCollection made in the constructor. A plain new instance stays empty until
/// CreateDefaults runs; Load returns the populated shared one.
/// </summary>
public sealed class PictureStyles
{
    #region Properties

    /// <summary>
    /// Forwards to Styles, so an index outside 0..Count-1 throws ArgumentOutOfRangeException. After
    /// CreateDefaults, index 0 is the no-style preset and index 10 the soft-edge one.
    /// </summary>
    public IPictureStyle this[int index]
    {
        get => Styles[index];
        set => Styles[index] = value;
    }

    /// <summary>
    /// The reference cannot be replaced but the contents can: callers may add, remove, replace or
    /// sort styles, and through Load those changes reach every later caller.
    /// </summary>
    public PictureStyleCollection Styles { get; }
    #endregion
    #region Construction

    /// <summary>
    /// Every creator starts here, so the Guid is fixed when the style is constructed rather than
    /// set afterwards.
    /// </summary>
    private static IPictureStyle CreatePictureStyle(Guid g) => new PictureStyle(g);

    /// <summary>
    /// Turns every visible effect off: empty fill and line colors, no fill, no line, no shadow, no
    /// 3D and no overlay. Width, cap and join are still set, so the line settings hold defined
    /// values if LineType is changed later.
    /// </summary>
    private void CreateNoStyle(Guid g)
    {
        IPictureStyle style = CreatePictureStyle(g);
        style.Name = Properties.Resources.NoStyle;
        style.SolidFill.Color = ThemeColor.Empty;
        style.SolidLine.Color = ThemeColor.Empty;
        style.LineStyle.LineWidth = 1;
        style.LineStyle.LineCapType = CapType.Square;
        style.LineStyle.LineJoinType = JoinType.Round;
        style.LineType = LineType.None;
        style.FillType = FillType.None;
        style.Shadow.Preset = ShadowPreset.None;
        // Null marks the absence of 3D formatting; presets with bevels instead write into the
        // Format3D object the new style already holds.
        style.Format3D = null!;
        style.OverlayFillType = FillType.None;
        Styles.Add(style);
    }

    /// <summary>
    /// Light gray solid fill with no outline. The Accent1 line color, width, cap and join are
    /// stored even though LineType is None.
    /// </summary>
    private void CreateSimpleRectangle(Guid g)
    {
        IPictureStyle style = CreatePictureStyle(g);
        style.Name = Properties.Resources.SimpleRectangle;
        style.FillType = FillType.Solid;
        // FromArgb with three arguments gives alpha 255, so this is an opaque 237,237,237 gray,
        // the same fill several presets share.
        style.SolidFill.Color = ThemeColor.FromColor(Color.FromArgb(237, 237, 237), 100000);
        style.LineType = LineType.None;
        style.SolidLine.Color = ThemeColor.FromTheme(ThemeColorType.Accent1, 100000);
        style.LineStyle.LineWidth = 1;
        style.LineStyle.LineCapType = CapType.Square;
        style.LineStyle.LineJoinType = JoinType.Round;
        style.Shadow.Preset = ShadowPreset.None;
        style.Format3D = null!;
        style.OverlayFillType = FillType.None;
        Styles.Add(style);
    }

    /// <summary>
    /// White mitered frame, 3 wide, over the light gray fill, with a soft diagonal shadow and a
    /// rounded top bevel. It matches the beveled matte preset except for line width 3 and shadow
    /// distance 1.
    /// </summary>
    private void CreateSimpleFrameWhite(Guid g)
    {
        IPictureStyle style = CreatePictureStyle(g);
        style.Name = Properties.Resources.SimpleFrameWhite;
        style.FillType = FillType.Solid;
        style.SolidFill.Color = ThemeColor.FromColor(Color.FromArgb(237, 237, 237), 100000);
        style.LineType = LineType.Solid;
        style.SolidLine.Color = ThemeColor.FromColor(Color.White, 100000);
        style.LineStyle.LineWidth = 3;
        style.LineStyle.LineCapType = CapType.Flat;
        style.LineStyle.LineJoinType = JoinType.Miter;
        style.Shadow.Preset = ShadowPreset.OffsetDiagonalBottomRight;
        // FromArgb(alpha, base) keeps black's RGB and sets alpha to Math.Round(102d) = 102, about
        // 40% of 255.
        style.Shadow.Color = ThemeColor.FromColor(Color.FromArgb((int)Math.Round(102d), Color.Black), 100000);
        style.Shadow.Size = 100;
        style.Shadow.Blur = 6;
        style.Shadow.Angle = 90;
        style.Shadow.Distance = 1;
        // Top circle bevel of 1.5 by 1.125, no bottom bevel, zero depth and zero contour, lit at
        // angle 120 with powder material.
        style.Format3D.BevelTop = BevelType.Circle;
        style.Format3D.BevelTopSize = new SizeF(1.5f, 1.125f);
        style.Format3D.BevelBottom = BevelType.None;
        style.Format3D.BevelBottomSize = SizeF.Empty;
        style.Format3D.DepthColor = ThemeColor.Empty;
        style.Format3D.Depth = 0;
        style.Format3D.ContourColor = ThemeColor.FromColor(Color.Black, 100000);
        style.Format3D.ContourSize = 0;
        style.Format3D.Angle = 120;
        style.Format3D.Material = SurfaceMaterial.Powder;
        style.Format3D.Lighting = SurfaceLighting.Morning;
        style.OverlayFillType = FillType.None;
        Styles.Add(style);
    }

    /// <summary>
    /// Same values as the simple white frame, but with a 9-wide line and a shadow distance of 2.
    /// </summary>
    private void CreateBeveledMatteWhite(Guid g)
    {
        IPictureStyle style = CreatePictureStyle(g);
        style.Name = Properties.Resources.BeveledMatteWhite;
        style.FillType = FillType.Solid;
        style.SolidFill.Color = ThemeColor.FromColor(Color.FromArgb(237, 237, 237), 100000);
        style.LineType = LineType.Solid;
        style.SolidLine.Color = ThemeColor.FromColor(Color.White, 100000);
        style.LineStyle.LineWidth = 9;
        style.LineStyle.LineCapType = CapType.Flat;
        style.LineStyle.LineJoinType = JoinType.Miter;
        style.Shadow.Preset = ShadowPreset.OffsetDiagonalBottomRight;
        style.Shadow.Color = ThemeColor.FromColor(Color.FromArgb((int)Math.Round(102d), Color.Black), 100000);
        style.Shadow.Size = 100;
        style.Shadow.Blur = 6;
        style.Shadow.Angle = 90;
        style.Shadow.Distance = 2;
        style.Format3D.BevelTop = BevelType.Circle;
        style.Format3D.BevelTopSize = new SizeF(1.5f, 1.125f);
        style.Format3D.BevelBottom = BevelType.None;
        style.Format3D.BevelBottomSize = SizeF.Empty;
        style.Format3D.DepthColor = ThemeColor.Empty;
        style.Format3D.Depth = 0;
        style.Format3D.ContourColor = ThemeColor.FromColor(Color.Black, 100000);
        style.Format3D.ContourSize = 0;
        style.Format3D.Angle = 120;
        style.Format3D.Material = SurfaceMaterial.Powder;
        style.Format3D.Lighting = SurfaceLighting.Morning;
        style.OverlayFillType = FillType.None;
        Styles.Add(style);
    }

    /// <summary>
    /// Vertical linear gradient of Accent1 at three graduations, no line and a wide, heavily
    /// blurred diagonal shadow.
    /// </summary>
    private void CreateDropShadowRectangle(Guid g)
    {
        IPictureStyle style = CreatePictureStyle(g);
        style.Name = Properties.Resources.DropShadowRectangle;
        // Angle 270 with a linear type sets the gradient direction; the stops below are listed in
        // rising position order 0, 35, 100.
        style.FillType = FillType.Gradient;
        style.GradientFill.Angle = 270;
        style.GradientFill.Type = GradientType.Linear;
        // Three separate ThemeColor instances are built so that each stop carries its own
        // graduation, 1, 2 and 3, without sharing one mutated object.
        var stopColor1 = ThemeColor.FromTheme(ThemeColorType.Accent1, 100000);
        stopColor1.AddGraduation(1);

        var stopColor2 = ThemeColor.FromTheme(ThemeColorType.Accent1, 100000);
        stopColor2.AddGraduation(2);

        var stopColor3 = ThemeColor.FromTheme(ThemeColorType.Accent1, 100000);
        stopColor3.AddGraduation(3);

        style.GradientFill.SetStops(
        [
                (0, stopColor1),
                (35, stopColor2),
                (100, stopColor3),
            ]);

        style.LineType = LineType.None;
        style.Shadow.Preset = ShadowPreset.OffsetDiagonalBottomRight;
        // Math.Round(165.75) gives 166, so this shadow is darker than the alpha-102 ones, with
        // blur 31 and distance 15.
        style.Shadow.Color = ThemeColor.FromColor(Color.FromArgb((int)Math.Round(165.75), Color.Black), 100000);
        style.Shadow.Size = 100;
        style.Shadow.Blur = 31;
        style.Shadow.Angle = 45;
        style.Shadow.Distance = 15;
        style.Format3D = null!;
        style.OverlayFillType = FillType.None;
        Styles.Add(style);
    }

    /// <summary>
    /// Uses only soft edges at the Soft33Px preset; fill, line, shadow, 3D and overlay are all off.
    /// </summary>
    private void CreateSoftEdgeRectangle(Guid g)
    {
        IPictureStyle style = CreatePictureStyle(g);
        style.Name = Properties.Resources.SoftEdgeRectangle;
        style.FillType = FillType.None;
        style.LineType = LineType.None;
        style.Shadow.Preset = ShadowPreset.None;
        style.SoftEdgeType = SoftEdgeType.Soft33Px;

        style.Format3D = null!;
        style.OverlayFillType = FillType.None;
        Styles.Add(style);
    }

    /// <summary>
    /// Same Accent1 gradient as the drop-shadow preset, framed by a 24-wide black line in
    /// thin-thick compound form, with no shadow.
    /// </summary>
    private void CreateDoubleFrameBlack(Guid g)
    {
        IPictureStyle style = CreatePictureStyle(g);
        style.Name = Properties.Resources.DoubleFrameBlack;
        style.FillType = FillType.Gradient;
        style.GradientFill.Angle = 270;
        style.GradientFill.Type = GradientType.Linear;
        var stopColor1 = ThemeColor.FromTheme(ThemeColorType.Accent1, 100000);
        stopColor1.AddGraduation(1);

        var stopColor2 = ThemeColor.FromTheme(ThemeColorType.Accent1, 100000);
        stopColor2.AddGraduation(2);

        var stopColor3 = ThemeColor.FromTheme(ThemeColorType.Accent1, 100000);
        stopColor3.AddGraduation(3);

        style.GradientFill.SetStops(
        [
                (0, stopColor1),
                (35, stopColor2),
                (100, stopColor3),
            ]);

        style.LineType = LineType.Solid;
        style.SolidLine.Color = ThemeColor.FromColor(Color.Black, 100000);
        style.LineStyle.LineWidth = 24;
        // ThinThick splits the single line width into two strokes of different weight, which is
        // what makes this a double frame.
        style.LineStyle.LineCompoundType = CompoundType.ThinThick;
        style.LineStyle.LineCapType = CapType.Flat;
        style.LineStyle.LineJoinType = JoinType.Miter;
        style.Shadow.Preset = ShadowPreset.None;
        style.Format3D = null!;
        style.OverlayFillType = FillType.None;
        Styles.Add(style);
    }

    /// <summary>
    /// Black fill and a 47-wide black line, the widest here, with a blurred diagonal shadow at
    /// alpha 102, blur 27 and distance 20.
    /// </summary>
    private void CreateThickMatteBlack(Guid g)
    {
        IPictureStyle style = CreatePictureStyle(g);
        style.Name = Properties.Resources.ThickMatteBlack;
        style.FillType = FillType.Solid;
        style.SolidFill.Color = ThemeColor.FromColor(Color.Black, 100000);
        style.LineType = LineType.Solid;
        style.SolidLine.Color = ThemeColor.FromColor(Color.Black, 100000);
        style.LineStyle.LineWidth = 47;
        style.LineStyle.LineCapType = CapType.Flat;
        style.LineStyle.LineJoinType = JoinType.Miter;
        style.Shadow.Preset = ShadowPreset.OffsetDiagonalBottomRight;
        style.Shadow.Color = ThemeColor.FromColor(Color.FromArgb((int)Math.Round(102d), Color.Black), 100000);
        style.Shadow.Size = 100;
        style.Shadow.Blur = 27;
        style.Shadow.Angle = 45;
        style.Shadow.Distance = 20;
        style.Format3D = null!;
        style.OverlayFillType = FillType.None;
        Styles.Add(style);
    }

    private void CreateSimpleFrameBlack(Guid g)
    {
        IPictureStyle style = CreatePictureStyle(g);
        style.Name = Properties.Resources.SimpleFrameBlack;
        style.FillType = FillType.None;
        style.LineType = LineType.Solid;
        style.SolidLine.Color = ThemeColor.FromColor(Color.Black, 100000);
        style.LineStyle.LineWidth = 3;
        style.LineStyle.LineCapType = CapType.Flat;
        style.LineStyle.LineJoinType = JoinType.Miter;
        style.Shadow.Preset = ShadowPreset.OffsetDiagonalBottomRight;
        // Math.Round(109.6500015258789) gives 110, a slightly darker shadow than the alpha-102
        // presets, with blur 5 and distance 4.
        style.Shadow.Color = ThemeColor.FromColor(Color.FromArgb((int)Math.Round(109.6500015258789), Color.Black), 100000);
        style.Shadow.Size = 100;
        style.Shadow.Blur = 5;
        style.Shadow.Angle = 45;
        style.Shadow.Distance = 4;
        style.Format3D = null!;
        style.OverlayFillType = FillType.None;
        Styles.Add(style);
    }

    /// <summary>
    /// Black thin-thick frame, 9 wide, over the Accent1 gradient, with a centered shadow.
    /// Shadow.Size is not set here and keeps whatever value the new style starts with.
    /// </summary>
    private void CreateCompoundFrameBlack(Guid g)
    {
        IPictureStyle style = CreatePictureStyle(g);
        style.Name = Properties.Resources.CompoundFrameBlack;
        style.FillType = FillType.Gradient;
        style.GradientFill.Angle = 270;
        style.GradientFill.Type = GradientType.Linear;
        var stopColor1 = ThemeColor.FromTheme(ThemeColorType.Accent1, 100000);
        stopColor1.AddGraduation(1);

        var stopColor2 = ThemeColor.FromTheme(ThemeColorType.Accent1, 100000);
        stopColor2.AddGraduation(2);

        var stopColor3 = ThemeColor.FromTheme(ThemeColorType.Accent1, 100000);
        stopColor3.AddGraduation(3);

        style.GradientFill.SetStops(
        [
                (0, stopColor1),
                (35, stopColor2),
                (100, stopColor3),
            ]);

        style.LineType = LineType.Solid;
        style.SolidLine.Color = ThemeColor.FromColor(Color.Black, 100000);
        style.LineStyle.LineWidth = 9;
        style.LineStyle.LineCompoundType = CompoundType.ThinThick;
        style.LineStyle.LineCapType = CapType.Flat;
        style.LineStyle.LineJoinType = JoinType.Miter;
        style.Shadow.Preset = ShadowPreset.OffsetCenter;
        // Color.Black passed straight through keeps alpha 255, unlike the translucent shadows of
        // the other presets; zero angle and distance give it no offset.
        style.Shadow.Color = ThemeColor.FromColor(Color.Black, 100000);
        style.Shadow.Blur = 8;
        style.Shadow.Angle = 0;
        style.Shadow.Distance = 0;
        style.Format3D = null!;
        style.OverlayFillType = FillType.None;
        Styles.Add(style);
    }

    /// <summary>
    /// No fill, a 13-wide black frame and a diagonal shadow at alpha 102, blur 6 and distance 4.
    /// </summary>
    private void CreateModerateFrameBlack(Guid g)
    {
        IPictureStyle style = CreatePictureStyle(g);
        style.Name = Properties.Resources.ModerateFrameBlack;
        style.FillType = FillType.None;
        style.LineType = LineType.Solid;
        style.SolidLine.Color = ThemeColor.FromColor(Color.Black, 100000);
        style.LineStyle.LineWidth = 13;
        style.LineStyle.LineCapType = CapType.Flat;
        style.LineStyle.LineJoinType = JoinType.Miter;
        style.Shadow.Preset = ShadowPreset.OffsetDiagonalBottomRight;
        style.Shadow.Color = ThemeColor.FromColor(Color.FromArgb((int)Math.Round(102d), Color.Black), 100000);
        style.Shadow.Size = 100;
        style.Shadow.Blur = 6;
        style.Shadow.Angle = 45;
        style.Shadow.Distance = 4;
        style.Format3D = null!;
        style.OverlayFillType = FillType.None;
        Styles.Add(style);
    }

    /// <summary>
    /// Shows only a shadow; zero angle and distance give it no offset, so the blur of 20 spreads
    /// around all sides.
    /// </summary>
    private void CreateCenterShadowRectangle(Guid g)
    {
        IPictureStyle style = CreatePictureStyle(g);
        style.Name = Properties.Resources.CenterShadowRectangle;
        style.FillType = FillType.None;
        style.LineType = LineType.None;
        style.Shadow.Preset = ShadowPreset.OffsetDiagonalBottomRight;
        // Math.Round rounds half to even, so 178.5 becomes 178, not 179.
        style.Shadow.Color = ThemeColor.FromColor(Color.FromArgb((int)Math.Round(178.5), Color.Black), 100000);
        style.Shadow.Size = 100;
        style.Shadow.Blur = 20;
        style.Shadow.Angle = 0;
        style.Shadow.Distance = 0;
        style.Format3D = null!;
        style.OverlayFillType = FillType.None;
        Styles.Add(style);
    }

    /// <summary>
    /// White frame, 20 wide, with the same gray fill, bevel and 3D lighting as the simple white
    /// frame, but its shadow has zero angle and distance.
    /// </summary>
    private void CreateModerateFrameWhite(Guid g)
    {
        IPictureStyle style = CreatePictureStyle(g);
        style.Name = Properties.Resources.ModerateFrameWhite;
        style.FillType = FillType.Solid;
        style.SolidFill.Color = ThemeColor.FromColor(Color.FromArgb(237, 237, 237), 100000);
        style.LineType = LineType.Solid;
        style.SolidLine.Color = ThemeColor.FromColor(Color.White, 100000);
        style.LineStyle.LineWidth = 20;
        style.LineStyle.LineCapType = CapType.Flat;
        style.LineStyle.LineJoinType = JoinType.Miter;
        style.Shadow.Preset = ShadowPreset.OffsetDiagonalBottomRight;
        style.Shadow.Color = ThemeColor.FromColor(Color.FromArgb((int)Math.Round(102d), Color.Black), 100000);
        style.Shadow.Size = 100;
        style.Shadow.Blur = 6;
        style.Shadow.Angle = 0;
        style.Shadow.Distance = 0;
        style.Format3D.BevelTop = BevelType.Circle;
        style.Format3D.BevelTopSize = new SizeF(1.5f, 1.125f);
        style.Format3D.BevelBottom = BevelType.None;
        style.Format3D.BevelBottomSize = SizeF.Empty;
        style.Format3D.DepthColor = ThemeColor.Empty;
        style.Format3D.Depth = 0;
        style.Format3D.ContourColor = ThemeColor.FromColor(Color.Black, 100000);
        style.Format3D.ContourSize = 0;
        style.Format3D.Angle = 120;
        style.Format3D.Material = SurfaceMaterial.Powder;
        style.Format3D.Lighting = SurfaceLighting.Morning;
        style.OverlayFillType = FillType.None;
        Styles.Add(style);
    }

    /// <summary>
    /// White frame, 13 wide, with no fill, a perspective shadow at size 97 and angle 175, and a
    /// wider, flatter bevel of 3 by 0.975.
    /// </summary>
    private void CreatePerspectiveShadowWhite(Guid g)
    {
        IPictureStyle style = CreatePictureStyle(g);
        style.Name = Properties.Resources.PerspectiveShadowWhite;
        style.FillType = FillType.None;
        style.LineType = LineType.Solid;
        style.SolidLine.Color = ThemeColor.FromColor(Color.White, 100000);
        style.LineStyle.LineWidth = 13;
        style.LineStyle.LineCapType = CapType.Flat;
        style.LineStyle.LineJoinType = JoinType.Miter;
        style.Shadow.Preset = ShadowPreset.PerspectiveDiagonalLowerRight;
        // Alpha 51 makes this the lightest shadow among these presets.
        style.Shadow.Color = ThemeColor.FromColor(Color.FromArgb((int)Math.Round(51d), Color.Black), 100000);
        style.Shadow.Size = 97;
        style.Shadow.Blur = 8;
        style.Shadow.Angle = 175;
        style.Shadow.Distance = 10;
        style.Format3D.BevelTop = BevelType.Circle;
        style.Format3D.BevelTopSize = new SizeF(3, 0.975f);
        style.Format3D.BevelBottom = BevelType.None;
        style.Format3D.BevelBottomSize = SizeF.Empty;
        style.Format3D.DepthColor = ThemeColor.Empty;
        style.Format3D.Depth = 0;
        // A light gray contour of 0.375 outlines the bevel here, where the other beveled presets
        // keep contour size 0.
        style.Format3D.ContourColor = ThemeColor.FromColor(Color.FromArgb(192, 192, 192), 100000);
        style.Format3D.ContourSize = 0.375f;
        style.Format3D.Angle = 130;
        style.Format3D.Material = SurfaceMaterial.Powder;
        style.Format3D.Lighting = SurfaceLighting.Morning;
        style.OverlayFillType = FillType.None;
        Styles.Add(style);
    }

    /// <summary>
    /// Uses only a tight reflection; fill, line, shadow, 3D and overlay are all off.
    /// </summary>
    private void CreateReflectedRectangle(Guid g)
    {
        IPictureStyle style = CreatePictureStyle(g);
        style.Name = Properties.Resources.ReflectedRectangle;
        style.FillType = FillType.None;
        style.LineType = LineType.None;
        style.Shadow.Preset = ShadowPreset.None;
        style.ReflectionType = ReflectionType.Tight;
        style.Format3D = null!;
        style.OverlayFillType = FillType.None;
        Styles.Add(style);
    }

    private void CreateReflectedRoundedRectangle(Guid g)
    {
        IPictureStyle style = CreatePictureStyle(g);
        style.Name = Properties.Resources.ReflectedRoundedRectangle;
        style.FillType = FillType.Solid;
        style.SolidFill.Color = ThemeColor.FromColor(Color.FromArgb(237, 237, 237), 100000);
        style.LineType = LineType.None;
        style.Shadow.Preset = ShadowPreset.None;
        style.ReflectionType = ReflectionType.Tight;

        // The factory result is cast to the rounded-rectangle interface, so any other renderer
        // type would throw InvalidCastException here. The radius of 16 is stored on that renderer,
        // and the style keeps it as its Renderer.
        var renderer = (IRoundedRectangleShapeRenderer)ShapeRendererCreator.Create(ShapeRendererType.RoundedRectangle, null);
        renderer.Radius = 16;
        style.Renderer = renderer;

        style.Format3D = null!;
        style.OverlayFillType = FillType.None;
        Styles.Add(style);
    }

    /// <summary>
    /// Appends eleven presets in this order, so indexes 0 to 10 follow these lines. Calling it
    /// again appends a second set with the same Guids, since nothing checks for duplicates.
    /// </summary>
    public void CreateDefaults()
    {
        // Each Guid literal is a fixed identifier for its preset, the same on every run, so a
        // preset can be matched by Guid as well as by name.
        CreateNoStyle(new Guid("{8B698EB2-AA5E-41ef-B70F-D0C795011EE4}"));
        CreateCenterShadowRectangle(new Guid("{797188EB-8707-4758-A962-F233E7D3703E}"));
        CreateSimpleFrameWhite(new Guid("{FFBA16D6-6173-4261-AC3A-97CEE8E299B2}"));
        CreateModerateFrameWhite(new Guid("{C2C3160C-8750-4dac-9346-FC4CCDED0119}"));
        CreateBeveledMatteWhite(new Guid("{246F8C15-4009-45cd-ABCC-F45E2561CA79}"));
        CreatePerspectiveShadowWhite(new Guid("{3F47E2E1-0CB5-4fb0-AC01-973505869679}"));
        CreateSimpleFrameBlack(new Guid("{BF7F35DF-621C-4f26-B8A5-9B23009C2601}"));
        CreateModerateFrameBlack(new Guid("{53D55639-7C75-4eb5-9E18-D339DA08CA4E}"));
        CreateReflectedRectangle(new Guid("{359563B7-58B5-40b4-9213-2374E2D94061}"));
        CreateReflectedRoundedRectangle(new Guid("{3B732161-2DEF-4faf-8186-CA290E70454E}"));
        CreateSoftEdgeRectangle(new Guid("{04024A5A-3BB3-48c1-8065-C9FA4F29FC99}"));
    }

    /// <summary>
    /// Starts with an empty collection; presets exist only after CreateDefaults.
    /// </summary>
    public PictureStyles() => Styles = new PictureStyleCollection();

    #endregion
    #region Methods

    /// <summary>
    /// Builds the shared instance on first use. singleton is assigned only after CreateDefaults
    /// finishes, so the cached object is always fully populated. Later calls return that same
    /// object, so edits to its styles stay in place for the life of the process.
    /// </summary>
    public static PictureStyles Load()
    {
        if (singleton == null)
        {
            var pictureStyles = new PictureStyles();
            pictureStyles.CreateDefaults();
            singleton = pictureStyles;
        }
        return singleton;

    }

    #endregion

    /// <summary>
    /// Cache behind Load; it is null until the first Load call.
    /// </summary>
    private static PictureStyles singleton;
}
