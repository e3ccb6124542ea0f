namespace Dalretro.Audio
{
    /// <summary>Wave format tags (of a WAVEFORMATEX's wFormatTag). Only the one the library names is here.</summary>
    public enum WaveFormats
    {
        Pcm = 1
    }
}
