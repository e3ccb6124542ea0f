using System;

namespace VidGrab
{
    /// <summary>
    /// Same layout as TWMAudioCodecInfo, but Version carries no bit layout here.
    /// </summary>
    public struct TWMVideoCodecInfo
    {
        /// <summary>
        /// Final media type of video codec
        /// </summary>
        public int FinalMediaType;
        /// <summary>
        /// Index of video codec
        /// </summary>
        public int Index;
        /// <summary>
        /// Name of video codec
        /// </summary>
        public string Name;
        /// <summary>
        /// Video codec version
        /// </summary>
        public int Version;
        /// <summary>
        /// Number of video compressions
        /// </summary>
        public int NumberOfVideoCompressions;
    };
}
