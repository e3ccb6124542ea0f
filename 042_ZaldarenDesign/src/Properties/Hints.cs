namespace Zaldaren.Design.Properties;

/// <summary>
/// The hints of the design part, by the names of their texts in the resources.
/// </summary>
public static class Hints
{
    public const string SlideLayerNameMustBeUnique = nameof(Resources.SlideLayerNameMustBeUnique);
}
