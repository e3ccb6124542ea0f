/*
 * How much of a character an image shows, numbered 0 to 3, with Unknown as 0.
 */
namespace Zaldaren.Enums;

public enum CharacterCropType
{
    Unknown = 0,
    Headshot = 1,
    Torso = 2,
    Full = 3,
}
