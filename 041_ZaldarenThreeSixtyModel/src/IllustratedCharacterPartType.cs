namespace Zaldaren.ThreeSixty.Model;

/// <summary>
/// The part of an illustrated character an image shows.
/// </summary>
public enum IllustratedCharacterPartType
{
    Head,
    Body
}
