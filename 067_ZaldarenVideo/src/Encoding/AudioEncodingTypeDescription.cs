namespace Zaldaren.Video.Encoding
{
    using System;

    /// <summary>
    /// Retrieves descriptions for the <see cref="AudioEncodingType"/> enumeration values.
    /// </summary>
    public static class AudioEncodingTypeDescription
    {
        /// <summary>
        /// Retrieves the description for the specified <see cref="AudioEncodingType"/> enumeration value.
        /// </summary>
        /// <param name="encodingType">The <see cref="AudioEncodingType"/> enumeration value.</param>
        /// <returns>The description for the specified <see cref="AudioEncodingType"/> enumeration value.</returns>
        public static string GetDescription(AudioEncodingType encodingType)
        {
            // Mp3 and Mp3WithVbr have separate labels. Any value outside the four handled members
            // throws ArgumentOutOfRangeException rather than returning a fallback label.
            switch (encodingType)
            {
                case AudioEncodingType.None:
                    return Properties.Resources.None;

                case AudioEncodingType.Mp3:
                    return Properties.Resources.Mp3;

                case AudioEncodingType.Mp3WithVbr:
                    return Properties.Resources.Mp3WithVbr;

                case AudioEncodingType.Adpcm:
                    return Properties.Resources.Adpcm;
            }

            throw new ArgumentOutOfRangeException(nameof(encodingType));
        }
    }
}
