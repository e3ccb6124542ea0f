/*
 * Two-state marker for a preset geometry fallback. NotFallback is the default value.
 */
namespace ElbeLia.Import.PowerPoint.Shapes;

internal enum StorylineShapeFallback
{
    NotFallback,
    PresetGeometryFallback
}
