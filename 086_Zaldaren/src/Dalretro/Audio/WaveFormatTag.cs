namespace Dalretro.Audio
{
    /// <summary>The wave format tags (WAVEFORMATEX.wFormatTag) that the readers and writers name.</summary>
    public enum WaveFormatTag : short
    {
        WAVE_FORMAT_PCM = WaveFormat.WAVE_FORMAT_PCM,
        WAVE_FORMAT_ALAW = WaveFormat.WAVE_FORMAT_ALAW,
        WAVE_FORMAT_MULAW = WaveFormat.WAVE_FORMAT_MULAW,
        WAVE_FORMAT_GSM610 = WaveFormat.WAVE_FORMAT_GSM610,
    }
}
