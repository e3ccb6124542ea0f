namespace Zaldaren.Design.TextStyles.Model;

/// <summary>
/// A slide's access to its text styles: the factory that resolves style references against the
/// slide's style collection.
/// </summary>
public sealed class TextStyleManager
{
    public TextStyleManager(ISlideBase slideBase)
    {
        TextStyleFactory = new TextStyleFactory(slideBase);
    }

    public TextStyleFactory TextStyleFactory { get; }
}
