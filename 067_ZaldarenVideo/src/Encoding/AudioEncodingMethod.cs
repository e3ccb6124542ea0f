namespace Zaldaren.Video.Encoding
{
    using System.Xml.Serialization;

    /// <summary>
    /// Defines an audio encoding method.
    /// </summary>
    [XmlInclude(typeof(MP3AudioEncodingMethod))]
    [XmlInclude(typeof(AdpcmAudioEncodingMethod))]
    public abstract class AudioEncodingMethod
    {
        /// <summary>
        /// Values are stored as given, without range or null checks, and no configuration is read.
        /// </summary>
        protected AudioEncodingMethod(int volumeLevel, AudioSamplingRate samplingRate, string mixTrack, int mixTrackVolumeLevel, AudioChannels channels)
        {
            VolumeLevel = volumeLevel;
            SamplingRate = samplingRate;
            MixTrack = mixTrack;
            MixTrackVolumeLevel = mixTrackVolumeLevel;
            Channels = channels;
        }

        protected AudioEncodingMethod()
        {
            // This runs before any derived constructor body, so derived defaults can rely on these
            // being set. Invariant culture keeps parsing independent of the machine's locale. A
            // missing, non-numeric or out-of-range Int32 setting throws. Enum.Parse accepts a
            // member name or a number; for example, "2" becomes value 2 even if no member has it.
            VolumeLevel = int.Parse(AssemblySettings.Default["AudioVolumeLevel"], System.Globalization.CultureInfo.InvariantCulture);
            SamplingRate = (AudioSamplingRate)System.Enum.Parse(typeof(AudioSamplingRate), AssemblySettings.Default["AudioSamplingRate"]);
            MixTrack = AssemblySettings.Default["AudioMixTrack"];
            MixTrackVolumeLevel = int.Parse(AssemblySettings.Default["AudioMixTrackVolumeLevel"], System.Globalization.CultureInfo.InvariantCulture);
            Channels = (AudioChannels)System.Enum.Parse(typeof(AudioChannels), AssemblySettings.Default["AudioChannels"]);
        }

        /// <summary>
        /// Determines if an object matches to this <see cref="AudioEncodingMethod"/>.
        /// </summary>
        /// <param name="obj">A given object.</param>
        /// <returns>
        /// 	<c>True</c> if the given object matches to this <see cref="AudioEncodingMethod"/>,
        /// <c>false</c> otherwise.
        /// </returns>
        public abstract bool ContentEquals(object obj);

        /// <summary>
        /// Gets or sets the volume of the audio track.
        /// </summary>
        /// <value>The volume of the audio track.</value>
        public int VolumeLevel { get; set; }

        /// <summary>
        /// Gets or sets the sampling rate to use for encoding the audio track.
        /// </summary>
        /// <value>The sampling rate to use for encoding the audio track.</value>
        public AudioSamplingRate SamplingRate { get; set; }

        /// <summary>
        /// Gets or sets the name of the audio track to mix with.
        /// </summary>
        /// <value>The name of the audio track to mix with.</value>
        public string MixTrack { get; set; }

        /// <summary>
        /// Gets or sets the volume level of the audio track to mix with.
        /// </summary>
        /// <value>The volume level of the audio track to mix with.</value>
        public int MixTrackVolumeLevel { get; set; }

        /// <summary>
        /// Gets or sets the audio channels to use when encoding the audio module.
        /// </summary>
        /// <value>Indicates the audio channels to use when encoding the audio module.</value>
        public AudioChannels Channels { get; set; }

        /// <summary>
        /// Returns a string that represents an instance of the class and its values.
        /// </summary>
        /// <returns>String that represents an instance of the class</returns>
        public override string ToString()
        {
            // A null MixTrack appears as an empty field. Enum values print by member name.
            return string.Format(
                "{0}, volume={1}, sampling rate={2}, mix track={3}, mix track volume={4}, audio channels={5}",
                GetType().Name,
                VolumeLevel,
                SamplingRate,
                MixTrack ?? string.Empty,
                MixTrackVolumeLevel,
                Channels);
        }

        internal virtual void PrepareForEncoding(IVideoEncoder videoEncoder)
        {
            videoEncoder.AudioVolumeLevel = VolumeLevel;
            videoEncoder.AudioSamplingRate = SamplingRate;
            videoEncoder.AudioChannels = Channels;

            // Without a mix track, the encoder's AudioMixTrack and AudioMixTrackVolumeLevel are
            // not touched and keep whatever they held before. MixTrackVolumeLevel alone has no
            // effect.
            if (!string.IsNullOrEmpty(MixTrack))
            {
                videoEncoder.AudioMixTrack = MixTrack;
                videoEncoder.AudioMixTrackVolumeLevel = MixTrackVolumeLevel;
            }
        }
    }
}
