/*
 * Maps emphasis animation names to explicit integer preset values, listed by name rather than by
 * value.
 */
namespace ElbeLia.Import.PowerPoint.Animations;

// ReSharper disable InconsistentNaming
// Reference: http://msdn.microsoft.com/en-us/library/documentformat.openxml.presentation.animateeffecttransition.aspx
internal enum EmphasisPreset
{
    /// <summary>
    /// Casting a number read from a file gives one of these members only on an exact match. A
    /// number with no listed member still casts, but it matches no name.
    /// </summary>
    ColorPulse = 27,
    ComplementaryColor = 21,
    Darken = 24,
    Desaturate = 25,
    FillColor = 1,
    GrowShrink = 6,
    Lighten = 30,
    LineColor = 7,
    ObjectColor = 19,
    Pulse = 26,
    Spin = 8,
    Teeter = 32,
    Transparency = 9
}
