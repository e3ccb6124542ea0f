/*
 * Lists ten audio file types without explicit values, so they are numbered zero to nine.
 */
namespace Dalretro.Audio;

public enum SoxAudioFileType
{
    Aifc,
    Aiff,
    Au,
    Hcom,
    Voc,
    Wav,
    Gsm,
    Lpc10,
    Ogg,
    Wv
}
