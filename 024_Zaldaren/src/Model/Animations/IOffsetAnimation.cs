namespace Zaldaren.Model.Animations;

/// <summary>
/// A peek or push that moves the object by an offset.
/// </summary>
public interface IOffsetAnimation : IDirectionAnimation
{
    int Offset { get; }
}
