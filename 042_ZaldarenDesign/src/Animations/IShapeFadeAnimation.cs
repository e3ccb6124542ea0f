namespace Zaldaren.Design.Animations
{
    /// <summary>
    /// A shape's fade, which may also move in from its direction.
    /// </summary>
    public interface IShapeFadeAnimation : IShapeDirectionAnimation
    {
    }
}
