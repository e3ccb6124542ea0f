namespace Zaldaren.Video.Encoding
{
    using System;

    /// <summary>
    /// Retrieves descriptions for the <see cref="AudioChannels"/> enumeration values.
    /// </summary>
    public static class AudioChannelsDescription
    {
        /// <summary>
        /// Retrieves the description for the specified <see cref="AudioChannels"/> enumeration value.
        /// </summary>
        /// <param name="channels">The <see cref="AudioChannels"/> enumeration value.</param>
        /// <returns>The description for the specified <see cref="AudioChannels"/> enumeration value.</returns>
        public static string GetDescription(AudioChannels channels)
        {
            // Only the three listed values have a label. Any other value, such as an integer cast
            // to AudioChannels, throws ArgumentOutOfRangeException.
            switch (channels)
            {
                case AudioChannels.None:
                    return Properties.Resources.None;

                case AudioChannels.Mono:
                    return Properties.Resources.Mono;

                case AudioChannels.Stereo:
                    return Properties.Resources.Stereo;
            }

            throw new ArgumentOutOfRangeException(nameof(channels));
        }
    }
}
