namespace Zaldaren.Design;

/// <summary>
/// The slide and shape whose theme a shape is drawn with.
/// </summary>
public interface ISlideShapeTheme
{
}
