/*
 * Sound codes: none 0, stop-previous 1, file 2, mixed -2.
 */
namespace ElbeLia.Import.PowerPoint.ObjectModel;

public enum PpSoundEffectType
{
    ppSoundEffectsMixed = -2,

    ppSoundNone = 0,

    ppSoundStopPrevious = 1,

    ppSoundFile = 2,
}
