namespace Zaldaren.Model.Animations;

/// <summary>
/// An animation of a slide or a shape.
/// </summary>
public interface IAnimation
{
}
