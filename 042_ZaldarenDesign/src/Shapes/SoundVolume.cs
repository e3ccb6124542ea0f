/*
 * Volume presets; every member except Custom carries a SoundVolume attribute of three numbers, and
 * Mute's are all zero.
 */
using Zaldaren.Attributes;
namespace Zaldaren.Design.Shapes;

[LocalizableDescription(typeof(SoundVolumeInfo))]
public enum SoundVolume
{
    Custom,
    [SoundVolume(25, 1, 49)]
    Low,
    [SoundVolume(50, 50, 74)]
    Medium,
    [SoundVolume(75, 75, 100)]
    High,
    [SoundVolume(0, 0, 0)]
    Mute
}
