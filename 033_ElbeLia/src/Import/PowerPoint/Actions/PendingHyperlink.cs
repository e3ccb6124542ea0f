using Zaldaren.Design;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Triggers;
using Zaldaren.Enums;
using ElbeLia.Import.PowerPoint.Colors;
using ElbeLia.Import.PowerPoint.Shapes;
using ElbeLia.Import.PowerPoint.Slides;
using DocumentFormat.OpenXml.Drawing;

namespace ElbeLia.Import.PowerPoint.Actions;

/// <summary>
///     Stores information about an
///     OpenXml hyperlink to be added later after all slides are added
/// </summary>
internal record PendingHyperlink(
    ColorMapImport ColorMapImport,
    int? OriginalSlideIndex,
    ISlide StorylineSlide,
    Shapelike ContainingShapelike,
    RunProperties RunProperties,
    ColorImport FontColorImport,
    ITextBox StorylineTextBox,
    int StartCharacterIndex,
    int CharacterCount);
