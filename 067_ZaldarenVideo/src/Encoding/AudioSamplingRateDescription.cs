namespace Zaldaren.Video.Encoding
{
    using System;

    /// <summary>
    /// Retrieves descriptions for the <see cref="AudioSamplingRate"/> enumeration values.
    /// </summary>
    public static class AudioSamplingRateDescription
    {
        /// <summary>
        /// Retrieves the description for the specified <see cref="AudioSamplingRate"/> enumeration value.
        /// </summary>
        /// <param name="samplingRate">The <see cref="AudioSamplingRate"/> enumeration value.</param>
        /// <returns>The description for the specified <see cref="AudioSamplingRate"/> enumeration value.</returns>
        public static string GetDescription(AudioSamplingRate samplingRate)
        {
            // Labels come from resources, not from the member names. Values outside the five
            // handled members, including integers cast to AudioSamplingRate, throw
            // ArgumentOutOfRangeException.
            switch (samplingRate)
            {
                case AudioSamplingRate.None:
                    return Properties.Resources.None;

                case AudioSamplingRate.Rate5Khz:
                    return Properties.Resources.Rate5Khz;

                case AudioSamplingRate.Rate11Khz:
                    return Properties.Resources.Rate11Khz;

                case AudioSamplingRate.Rate22Khz:
                    return Properties.Resources.Rate22Khz;

                case AudioSamplingRate.Rate44Khz:
                    return Properties.Resources.Rate44Khz;
            }

            throw new ArgumentOutOfRangeException(nameof(samplingRate));
        }
    }
}
