using System.Drawing;

namespace Zaldaren.Model.Animations;

/// <summary>
/// A blast emphasis in the given fill colour.
/// </summary>
public interface IBlastAnimation : IAnimation
{
    Color FillColor { get; }
}
