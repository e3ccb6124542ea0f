using Zaldaren.Design;

namespace ElbeLia;

/// <summary>
/// The save filter of an ordinary save: every scene and slide of the story is written. (The story's
/// scene lists and slides ask the container for the filter at each save, so a save of part of a
/// story can register a narrower one in its own scope.)
/// </summary>
internal sealed class SaveFilter : ISaveFilter
{
    public bool IsIncluded(ISlide slide) => true;

    public bool IsIncluded(IScene scene) => true;
}
