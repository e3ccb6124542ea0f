namespace Zaldaren.Model.Animations;

/// <summary>
/// A zoom that may fade as it plays.
/// </summary>
public interface IZoomAnimation : IDirectionAnimation
{
    bool Fade { get; }
}
