using System;
namespace Zaldaren.Design;

/// <summary>
/// Notable shape effect identifiers. To keep the number of values managable, shape effect types are
/// identified as bit offsets from top-level effect categories.
/// </summary>
[Flags]
public enum VisualEffect
{
    #region Category Parents

    /// <summary>
    /// Category bits 24 to 29 sit above all sub-effect bits, so category and detail combine without
    /// collision.
    /// </summary>
    Fill = 0x1 << 24,
    Outline = 0x1 << 25,
    Shadow = 0x1 << 26,
    Glow = 0x1 << 27,
    Reflection = 0x1 << 28,
    SoftEdges = 0x1 << 29,

    #endregion

    #region Fill Effects

    /// <summary>
    /// Fill sub-effects use bits 16 to 21, for example SolidFill = 0x1000000 + 0x20000 = 0x1020000.
    /// </summary>
    NoFill = Fill + 0x10000,
    SolidFill = Fill + 0x20000,
    PictureFill = Fill + 0x40000,
    PatternFill = Fill + 0x80000,
    SlideFill = Fill + 0x100000,
    GradientFill = Fill + 0x200000,

    #endregion

    #region Gradient Styles

    /// <summary>
    /// Gradient styles stack on GradientFill, for example LinearGradient = 0x1200000 + 0x100 =
    /// 0x1200100.
    /// </summary>
    LinearGradient = GradientFill + 0x100,
    RadialGradient = GradientFill + 0x200,
    RectangularGradient = GradientFill + 0x400,
    PathGradient = GradientFill + 0x800,

    #endregion

    #region Outline Effects

    /// <summary>
    /// Outline and shadow details use the low bits; they reuse the same low values, so the category
    /// bit tells them apart.
    /// </summary>
    LineWidth = Outline + 0x1,
    LineCapType = Outline + 0x2,
    LineJoinType = Outline + 0x4,
    LineCompoundType = Outline + 0x8,
    LineDashType = Outline + 0x10,

    #endregion

    #region Shadow Effects

    OuterShadow = Shadow + 0x1,
    InnerShadow = Shadow + 0x2,
    PerspectiveShadow = Shadow + 0x4,

    #endregion
}
