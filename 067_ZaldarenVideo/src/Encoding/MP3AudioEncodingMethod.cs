using System;

namespace Zaldaren.Video.Encoding
{
    /// <summary>
    /// Implements audio encoding using MP3.
    /// </summary>
    public sealed class MP3AudioEncodingMethod : AudioEncodingMethod
    {
        #region MP3AudioEncodingMethod(VolumeLevel, SamplingRate, MixTrack, MixTrackVolumeLevel, Channels, UseAverageBitRateEncoding, BitRate)
        /// <summary>
        /// Constructor.
        /// </summary>
        public MP3AudioEncodingMethod(
            int                  volumeLevel, 
            AudioSamplingRate       samplingRate, 
            string               mixTrack, 
            int                  mixTrackVolumeLevel,
            AudioChannels            channels,
            bool                 useAverageBitRateEncoding,
            MP3BitRate              bitRate)
            : base(volumeLevel, samplingRate, mixTrack, mixTrackVolumeLevel, channels)
        {
            // Values are stored as given. BitRate is read as an average rate or a constant rate
            // depending on UseAverageBitRateEncoding.
            UseAverageBitRateEncoding = useAverageBitRateEncoding;
            BitRate                   = bitRate;
        }
        #endregion

        #region MP3AudioEncodingMethod()
        /// <summary>
        /// Constructor.
        /// </summary>
        public MP3AudioEncodingMethod()
        {
            // Both defaults come from assembly settings. A missing or malformed entry throws
            // during construction. Enum.Parse is case-sensitive and also accepts numeric strings.
            UseAverageBitRateEncoding = bool.Parse(AssemblySettings.Default["AudioUseAverageBitRateEncoding"]);
            BitRate                   = (MP3BitRate)Enum.Parse(typeof(MP3BitRate), AssemblySettings.Default["AudioMP3BitRate"]);
        }
        #endregion

        #region Properties

        #region UseAverageBitRateEncoding
        /// <summary>
        /// Gets or sets whether average bit rate is used or not.
        /// </summary>
        public bool UseAverageBitRateEncoding { get; set; }
        #endregion

        #region BitRate
        /// <summary>
        /// Gets or sets the average bit rate in Kbps (when UseAverageBitRateEncoding is true) or the constant bit rate in Kbps (when UseAverageBitRateEncoding is false).
        /// </summary>
        public MP3BitRate BitRate { get; set; }
        #endregion

        #endregion

        #region PrepareForEncoding(videoEncoder)
        /// <summary>
        /// Prepares the video encoder for encoding.
        /// </summary>
        internal override void PrepareForEncoding(IVideoEncoder videoEncoder)
        {
            base.PrepareForEncoding(videoEncoder);
            // This runs after the base audio preparation, so the MP3 type and bit-rate settings
            // are what the encoder holds when this method returns.
            videoEncoder.AudioEncodingType       = AudioEncodingType.Mp3;
            videoEncoder.UseMP3AverageBitRateEncoding = UseAverageBitRateEncoding;
            videoEncoder.Mp3BitRate              = BitRate;
        }
        #endregion

        #region ContentEquals(obj)
        /// <summary>
        /// Verifies if the content of a specified object is equal to the content of the current object.
        /// </summary>
        public override bool ContentEquals(object obj)
        {
            if (obj == null)
            {
                return false;
            }
            // Only an object of exactly the same runtime type can match.
            if (this.GetType() != obj.GetType())
            {
                return false;
            }
            MP3AudioEncodingMethod objectToCompareTo = (MP3AudioEncodingMethod)obj;
            // Every base audio setting and both MP3 settings are compared below. A new setting
            // must be added here or equality will ignore it.
            if (!this.BitRate.Equals(objectToCompareTo.BitRate))
            {
                return false;
            }
            if (!this.Channels.Equals(objectToCompareTo.Channels))
            {
                return false;
            }
            // Either MixTrack may be null; two null tracks are equal. The comparison is ordinal,
            // so paths that differ only in letter case are unequal.
            if (!string.Equals(this.MixTrack, objectToCompareTo.MixTrack, StringComparison.Ordinal))
            {
                return false;
            }
            if (!this.MixTrackVolumeLevel.Equals(objectToCompareTo.MixTrackVolumeLevel))
            {
                return false;
            }
            if (!this.SamplingRate.Equals(objectToCompareTo.SamplingRate))
            {
                return false;
            }
            if (!this.UseAverageBitRateEncoding.Equals(objectToCompareTo.UseAverageBitRateEncoding))
            {
                return false;
            }
            if (!this.VolumeLevel.Equals(objectToCompareTo.VolumeLevel))
            {
                return false;
            }
            return true;
        }
        #endregion
    }
}
