/*
 * Names four tone waveforms, numbered explicitly from zero to three.
 */
namespace Dalretro.Audio;

public enum ToneType
{
    Sine = 0,
    Square = 1,
    Sawtooth = 2,
    Triangle = 3
}
