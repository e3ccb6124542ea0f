/*
 * Pairs a slide with its table of contents level and hidden flag; all three can still be changed
 * after construction.
 */
using System.Diagnostics.CodeAnalysis;
using Zaldaren.Design;

namespace ElbeLia.Import.PowerPoint;

public sealed class PresenterLevelEntry
{
    public PresenterLevelEntry(ISlide slide, int level, bool hidden)
    {
        // A null slide is only logged as an error, then stored anyway.
        PowerPointImportLog.Assert(slide is not null, "Slide is null");
        Slide = slide;
        Level = level;
        Hidden = hidden;
    }

    public int Level { get; set; }

    public ISlide Slide { get; set; }

    public bool Hidden { get; set; }

    [SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "Not worth a breaking change")]
    public override string ToString()
    {
        var name = string.IsNullOrEmpty(Slide.Name) ? "" : Slide.Name;
        return $"presenterLevelEntry: {{ slide: {name}, level: {Level}, hidden: {Hidden} }}";
    }
}
