namespace Dalretro.Audio
{
    /// <summary>An audio file that is read and written in place (recording into it while it plays).</summary>
    public interface IAudioReadWriter : IAudioReader, IAudioWriter
    {
    }
}
