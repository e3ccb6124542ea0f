namespace Zaldaren.Video.Encoding
{
    using System;

    /// <summary>
    /// Defines ADPCM audio encoding methods.
    /// </summary>
    public sealed class AdpcmAudioEncodingMethod : AudioEncodingMethod
    {
        #region Properties

        /// <summary>
        /// Gets or sets the bit rate to use for encoding the audio tracks.
        /// </summary>
        /// <value>The bit rate to use for encoding the audio tracks.</value>
        public AdpcmBitsPerSample BitsPerSample { get; set; }

        #endregion Properties

        /// <summary>
        /// Initializes a new instance of the <see cref="AdpcmAudioEncodingMethod"/> class.
        /// </summary>
        /// <param name="volumeLevel">The volume of the audio track.</param>
        /// <param name="samplingRate">The sampling rate to use for encoding the audio track.</param>
        /// <param name="mixTrack">The name of the audio track to mix with.</param>
        /// <param name="mixTrackVolumeLevel">The volume level of the audio track to mix with.</param>
        /// <param name="channels">Indicates the audio channels to use when encoding the audio module.</param>
        /// <param name="bitsPerSample">The bit rate to use for encoding the audio tracks.</param>
        public AdpcmAudioEncodingMethod(int volumeLevel, AudioSamplingRate samplingRate, string mixTrack, int mixTrackVolumeLevel, AudioChannels channels, AdpcmBitsPerSample bitsPerSample)
            : base(volumeLevel, samplingRate, mixTrack, mixTrackVolumeLevel, channels)
        {
            // Every value comes from the arguments. This path, including the base constructor it
            // chains to, reads nothing from configuration.
            BitsPerSample = bitsPerSample;
        }

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="AdpcmAudioEncodingMethod"/> class.
        /// </summary>
        public AdpcmAudioEncodingMethod()
        {
            // The base parameterless constructor has already filled the shared audio properties
            // from configuration before this line runs. Enum.Parse accepts a member name or a
            // number. It throws if the setting is missing or names no member, so a bad setting
            // makes construction fail. XmlSerializer creates instances through this constructor,
            // so any property absent from the XML keeps its configured default.
            BitsPerSample = (AdpcmBitsPerSample)Enum.Parse(typeof(AdpcmBitsPerSample), AssemblySettings.Default["AudioADPCMBitsPerSample"]);
        }

        #endregion Constructors

        #region Methods
        internal override void PrepareForEncoding(IVideoEncoder videoEncoder)
        {
            // The base call runs first, so the shared audio settings are in place before the
            // ADPCM-specific values are written.
            base.PrepareForEncoding(videoEncoder);

            videoEncoder.AudioEncodingType = AudioEncodingType.Adpcm;
            videoEncoder.AdpcmBitsPerSample = BitsPerSample;
        }

        /// <summary>
        /// Determines if an object matches to this <see cref="AdpcmAudioEncodingMethod"/>.
        /// </summary>
        /// <param name="obj">A given object.</param>
        /// <returns>
        /// 	<c>True</c> if the given object matches to this <see cref="AdpcmAudioEncodingMethod"/>,
        /// <c>false</c> otherwise.
        /// </returns>
        public override bool ContentEquals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            // Requires the exact same runtime type, so an MP3 method with the same shared values
            // is never equal to this one.
            if (GetType() != obj.GetType())
            {
                return false;
            }

            AdpcmAudioEncodingMethod encodingMethod = (AdpcmAudioEncodingMethod)obj;

            if (!BitsPerSample.Equals(encodingMethod.BitsPerSample))
            {
                return false;
            }

            if (!Channels.Equals(encodingMethod.Channels))
            {
                return false;
            }

            // Ordinal comparison makes the track name case-sensitive, so "Music" and "music"
            // differ.
            if (!string.Equals(MixTrack, encodingMethod.MixTrack, StringComparison.Ordinal))
            {
                return false;
            }

            if (!MixTrackVolumeLevel.Equals(encodingMethod.MixTrackVolumeLevel))
            {
                return false;
            }

            if (!SamplingRate.Equals(encodingMethod.SamplingRate))
            {
                return false;
            }

            if (!VolumeLevel.Equals(encodingMethod.VolumeLevel))
            {
                return false;
            }

            return true;
        }

        #endregion Methods
    }
}
