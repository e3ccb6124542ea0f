using System;

namespace Dalretro.Audio
{
    [System.ComponentModel.Description("The FormatTagDetails structure details a waveform-audio format tag for an ACM driver.")]
    public struct FormatTagDetails : IComparable
    {
        [System.ComponentModel.Description("Index of the format tag for which details will be retrieved. The index ranges from zero to one less than the number of format tags supported by an ACM driver.")]
        public Int32 FormatTagIndex; // Index of the format tag for which details will be retrieved. The index ranges from zero to one less than the number of format tags supported by an ACM driver. dwFormatTagIndex is an input parameter.

        [System.ComponentModel.Description("Waveform-audio format tag that the FormatTagDetails structure describes.")]
        public Int32 FormatTag; // 	Waveform-audio format tag that the FormatTagDetails structure describes. To specify a format tag for which to retrieve details, give the index of the format tag in the dwFormatTag member and specify the ACM_FORMATTAGDETAILSF_INDEX flag. If an acmFormatTagDetails function is enumerating the driver's format tags by using unique format-tag identifiers, dwFormatTag specifies that identifier - the return value from the acmFormatTagEnum function. You then specify the ACM_FORMATTAGDETAILSF_FORMATTAG. dwFormatTag is an input parameter.

        [System.ComponentModel.Description("Largest total size in bytes of the waveform-audio format of the FormatTag type. For example, this member will be 16 for PCM and 50 for ADPCM.")]
        public Int32 FormatSize; // 	Largest total size in bytes of the waveform-audio format of the FormatTag type. For example, dwFormatSize will be 16 for WAVE_FORMAT_PCM and 50 for WAVE_FORMAT_ADPCM, which is the size of the WAVEFORMATEX structure plus two bytes indicating the size of extra data. dwFormatSize is an output parameter.

        [System.ComponentModel.Description("Driver-support flags specific to the format tag.")]
        public Int32 Support; //     Driver-support flags specific to the format tag. dwSupport is an output parameter.

        [System.ComponentModel.Description("Number of standard formats of the FormatTag type; that is, the combination of all sample rates, bits per sample, channels, and so on. This value can specify all formats supported by the driver, but not necessarily.")]
        public Int32 StandardFormats; // 	Number of standard formats of the FormatTag type; that is, the combination of all sample rates, bits per sample, channels, and so on. This value can specify all formats supported by the driver, but not necessarily. dwStandardFormatCount is an output parameter.

        [System.ComponentModel.Description("String that describes the FormatTag type.")]
        public String FormatTagName; // 	String that describes the FormatTag type. This member must be ACMFORMATTAGDETAILS_FORMATTAG_CHARS (48) characters or less. szFormatTag is an output parameter.

        public IntPtr Driver;

        /// <summary>
        /// Ordinal comparison of tag names; any other object type compares equal.
        /// </summary>
        int IComparable.CompareTo(object obj)
        {
            if (obj is FormatTagDetails)
            {
                var details2 = (FormatTagDetails)obj;
                return string.Compare(FormatTagName, details2.FormatTagName, StringComparison.Ordinal);
            }
            return 0;
        }

        
        public override string ToString()
        {
            return this.FormatTagName;
        }
    }
}
