using System;

namespace VidGrab
{
    /// <summary>
    /// Version packs several fields into one int; for example, bit 0 marks variable bitrate and
    /// bits 12 to 15 hold the codec major version, so read it with masks and shifts.
    /// </summary>
    public struct TWMAudioCodecInfo
    {
        /// <summary>
        /// Final media type of audio codec
        /// </summary>
        public int FinalMediaType;
        /// <summary>
        /// Index of audio codec
        /// </summary>
        public int Index;
        /// <summary>
        /// Name of audio codec
        /// </summary>
        public string Name;
        /// <summary>
        /// Audio codec version<br/>Bit 0: Has variable bitrate <br/> Bit 1: Bitrate may change <br/>Bit 2: Two pass capable <br/>Bit 3: Must be 0 <br/> Bits 4-7: ASF_FORMAT_VERSION/ASF_FORMAT_TO_CURRENT <br/> Bits 8-11: ASF_FORMAT_VERSION <br/> Bits 12-15: Codec major version <br/>Bits 16-19: Codec version <br/> Bits 20-: Must be 0
        /// </summary>
        public int Version;
        /// <summary>
        /// Number of audio compressions
        /// </summary>
        public int NumberOfAudioCompressions;
    };
}
