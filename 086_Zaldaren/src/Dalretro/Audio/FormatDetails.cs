using System;

namespace Dalretro.Audio
{
    [System.ComponentModel.Description("The FormatDetails structure details a waveform-audio format for a specific format tag for an ACM (AudioCompressionManager) driver.")]
    public struct FormatDetails : IComparable
    {
        [System.ComponentModel.Description("Index of the format to retrieve details for. The index ranges from zero to one less than the number of standard formats supported by an ACM driver for a format tag.")]
        public Int32 FormatIndex; // 	Index of the format to retrieve details for. The index ranges from zero to one less than the number of standard formats supported by an ACM driver for a format tag. dwFormatIndex is an input parameter.

        [System.ComponentModel.Description("Waveform-audio format tag that the FormatDetails structure describes.")]
        public Int32 FormatTag; //     Waveform-audio format tag that the FormatDetails structure describes. dwFormatTag is an input parameter.

        [System.ComponentModel.Description("Driver-support flags specific to the specified format.")]
        public Int32 Support; //     Driver-support flags specific to the specified format. dwSupport is an output parameter.

        [System.ComponentModel.Description("Handle of the format structure that will receive the format details.")]
        public IntPtr FormatHandle; // 	Handle of the format structure that will receive the format details. pwfx is a pointer to a variable-sized structure greater than or equal to the size of the WAVEFORMATEX structure. pwfx is an input parameter.

        [System.ComponentModel.Description("String that describes the format for the FormatTag type.")]
        public String FormatName; // 	String that describes the format for the FormatTag type. This value will always be the same as pwfx->szFormat. szFormat is an output parameter with ACMFORMATDETAILS_FORMAT_CHARS (32) characters.

        public IntPtr Driver;
        private bool _showFormatTag;
        private string _formatTagName;

        /// <summary>
        /// Orders by format tag, then sample rate, bits per sample, channels and average byte rate;
        /// any other object type compares equal.
        /// </summary>
        int IComparable.CompareTo(object obj)
        {
            if (obj is FormatDetails)
            {
                var details2 = (FormatDetails)obj;
                
                // Both format handles must point to valid formats, because they are read to
                // compare.
                WaveFormat wf1 = AudioCompressionManager.GetWaveFormat(FormatHandle);
                WaveFormat wf2 = AudioCompressionManager.GetWaveFormat(details2.FormatHandle);                
                int result = wf1.wFormatTag.CompareTo(wf2.wFormatTag);
                if (result == 0)
                {
                    result = wf1.nSamplesPerSec.CompareTo(wf2.nSamplesPerSec);
                    if (result == 0)
                    {
                        result = wf1.wBitsPerSample.CompareTo(wf2.wBitsPerSample);
                        if (result == 0)
                        {
                            result = wf1.nChannels.CompareTo(wf2.nChannels);
                            if (result == 0)
                            {
                                result = wf1.nAvgBytesPerSec.CompareTo(wf2.nAvgBytesPerSec);
                            }
                        }
                    }
                }
                return result;
            }
            return 0;
        }

        public bool ShowFormatTag
        {
            get { return _showFormatTag; }
            set { _showFormatTag = value; }
        }

        /// <summary>
        /// With ShowFormatTag set, the tag name is looked up once through the driver and cached in
        /// this copy of the struct; as a struct, other copies do not share the cache.
        /// </summary>
        public override string ToString()
        {
            if (!_showFormatTag) return this.FormatName;
            if (_formatTagName == null)
            {
                FormatTagDetails details = AudioCompressionManager.GetFormatTagDetails(FormatTag,Driver);
                _formatTagName = details.FormatTagName;
            }
            return String.Format("{0} {1}", _formatTagName, FormatName);
        }

    }
}
