namespace Zaldaren.ThreeSixty.Model;

/// <summary>
/// The side an illustrated character faces in an image. Flip turns Left into Right and back and
/// leaves Front alone.
/// </summary>
public enum IllustratedCharacterPerspective
{
    Front,
    Left,
    Right,
    Mirror,
    /// <summary>
    /// A side view as old projects stored it (any perspective other than front).
    /// </summary>
    Side
}
