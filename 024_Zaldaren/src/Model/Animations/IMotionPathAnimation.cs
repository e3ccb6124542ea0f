namespace Zaldaren.Model.Animations;

/// <summary>
/// A motion along a VML path.
/// </summary>
public interface IMotionPathAnimation : IAnimation
{
    string VmlPath { get; }

    bool AutoReverse { get; }

    bool OrientShapeToPath { get; }
}
