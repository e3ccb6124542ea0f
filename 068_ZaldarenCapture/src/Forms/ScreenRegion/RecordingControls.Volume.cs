namespace Zaldaren.Capture.Forms.ScreenRegion
{
    /// <summary>
    /// The controls' volumes (the sound sources in their combo are drawn with them): the capture
    /// adapter's sound recorder, asked on the controls' thread.
    /// </summary>
    public sealed partial class RecordingControls
    {
        /// <summary>
        /// Adds the recorder's sound sources (microphones and the computer's sound) of every sound
        /// device to the sound combo, each drawn with the controls' volumes.
        /// </summary>
        private void PopulateSources()
        {
            foreach (var device in jtf.Run(() => soundRecorderQuery.GetSoundDevicesAsync()))
            {
                foreach (var source in jtf.Run(() => soundRecorderQuery.GetSoundSourcesAsync(device)))
                {
                    comboAudio.AddItem(new RecordingControlsSoundSource(this, source, soundSourceBitmaps));
                }
            }
        }

        public int MaxSpeakerVolume => jtf.Run(() => soundRecorderQuery.GetMaxSpeakerVolumeAsync());

        public int CurrentSpeakerVolume => jtf.Run(() => soundRecorderQuery.GetCurrentSpeakerVolumeAsync());

        public int MaxMicVolume => jtf.Run(() => soundRecorderQuery.GetMaxMicVolumeAsync());

        public int CurrentMicVolume => jtf.Run(() => soundRecorderQuery.GetCurrentMicVolumeAsync());
    }
}
