using System.Drawing;

namespace Zaldaren.Model.Animations;

/// <summary>
/// A colour emphasis played from the object's fill and border colours.
/// </summary>
public interface IFillColorAnimation : IAnimation
{
    Color FillColor { get; }

    Color BorderColor { get; }
}
