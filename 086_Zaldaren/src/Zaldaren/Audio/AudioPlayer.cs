namespace Zaldaren.Audio
{
    /// <summary>Plays an audio file through the audio library's media player.</summary>
    internal sealed class AudioPlayer : IAudioPlayer
    {
        private readonly Dalretro.Audio.Player player = new Dalretro.Audio.Player();

        public bool IsPlaying => player.IsPlaying;

        public void Play(string audioFilePath)
        {
            player.Stop();
            player.Close();
            player.FileName = audioFilePath;
            player.Play();
        }

        public void Stop() => player.Stop();

        public void Dispose()
        {
            player.Close();
            player.Dispose();
        }
    }
}
