/*
 * Groups the per-shape inputs that shape import passes around into one immutable positional
 * record.
 */
using Zaldaren.Design;
using ElbeLia.Import.PowerPoint.Colors;
using ElbeLia.Import.PowerPoint.Slides;
using ElbeLia.Import.PowerPoint.Themes;

namespace ElbeLia.Import.PowerPoint.Shapes;

/// <summary>
/// Record equality compares all six members by their own equality.
/// </summary>
internal record ImportShapeContext(
    ThemelikeImport ThemelikeImport,
    ColorMapImport ColorMapImport,
    SlidelikePart SlidelikePart,
    GeometryContext GeometryContext,
    Shapelike Shapelike,
    ISlide StorylineSlide);
