/*
 * Links one imported shape to the slide part it came from and to the storyline shape built from
 * it. The slide index may be null; the other three values throw ArgumentNullException when null.
 */
using System;
using Zaldaren.Design;
using ElbeLia.Import.PowerPoint.Slides;

namespace ElbeLia.Import.PowerPoint.Shapes;

internal record ImportedShape
{
    public int? OriginalSlideIndex { get; }
    public SlidelikePart SlidelikePart { get; }
    public Shapelike Shapelike { get; }
    public IShape StorylineShape { get; }

    public ImportedShape(
        int? originalSlideIndex,
        SlidelikePart slidelikePart,
        Shapelike shapelike,
        IShape storylineShape)
    {
        OriginalSlideIndex = originalSlideIndex;
        SlidelikePart = slidelikePart ?? throw new ArgumentNullException(nameof(slidelikePart));
        Shapelike = shapelike ?? throw new ArgumentNullException(nameof(shapelike));
        StorylineShape = storylineShape ?? throw new ArgumentNullException(nameof(storylineShape));
    }
}
