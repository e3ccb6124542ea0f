namespace Zaldaren.Design.TextStyles.Model;

/// <summary>
/// Refers to the slide whose text style collection a factory looks styles up in; the collection
/// itself is the container's TextStyles (its master's styles).
/// </summary>
public sealed class TextStyleCollectionRef
{
    public TextStyleCollectionRef(ISlideBase container)
    {
        Container = container;
    }

    public ISlideBase Container { get; }
}
