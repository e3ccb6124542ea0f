using System;
namespace Zaldaren.Design;

/// <summary>
/// Appearance draw state.
/// </summary>
[Flags]
public enum AppearanceDrawState
{
        /// <summary>
        /// Nothing
        /// </summary>
        None = 0,
        /// <summary>
        /// Line
        /// </summary>
        Line = 1 << 0,
        /// <summary>
        /// Fill
        /// </summary>
        Fill = 1 << 1,
        /// <summary>
        /// Bitmap clipping mask
        /// </summary>
        Mask = 1 << 2,
        /// <summary>
        /// glow effect
        /// </summary>
        Glow = 1 << 4,
        /// <summary>
        /// Reflection
        /// </summary>
        Reflection = 1 << 5,
        /// <summary>
        /// Shadow
        /// </summary>
        Shadow = 1 << 3,
        /// <summary>
        /// Softened bitmap edges
        /// </summary>
        SoftEdges = 1 << 6,
        /// <summary>
        /// silhouetteEdges
        /// </summary>
        Overlay = 1 << 7,
        /// <summary>
        /// inner shadow
        /// </summary>
        InnerStroke = 1 << 8,
        /// <summary>
        /// opaque mask
        /// </summary>
        OpaqueMask = 1 << 9,
        /// <summary>
        /// All effects EXCEPT bitmap clipping mask and opaque mask
        /// </summary>
        /// <summary>
        /// The inner shadow follows the normalized (unflipped) path.
        /// </summary>
        Normalize = 1 << 10,
        /// <summary>
        /// The appearance's colour scheme override is applied.
        /// </summary>
        ColorSchemeOverride = 1 << 11,
        /// <summary>
        /// The luminance overlay is applied.
        /// </summary>
        Luminance = 1 << 12,
        /// <summary>
        /// The overlay's picture fill is drawn.
        /// </summary>
        Image = 1 << 13,
        /// <summary>
        /// The shape erases what lies beneath it.
        /// </summary>
        EraseShape = 1 << 14,
        /// <summary>
        /// The shape replaces what lies beneath it.
        /// </summary>
        ReplaceShape = 1 << 15,
        All = Line | Fill | Shadow | Glow | Reflection | SoftEdges | Overlay | InnerStroke
}
