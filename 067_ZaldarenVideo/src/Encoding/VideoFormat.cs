using System.Text;

namespace Zaldaren.Video.Encoding
{
    /// <summary>
    /// Known formats for video
    /// </summary>
    public enum VideoFormat
    {
        /// <summary>
        /// No supported video format
        /// </summary>
        None = 0,

        /// <summary>
        /// Flash movie
        /// </summary>
        Flv = 1,

        /// <summary>
        /// Shockwave movie
        /// </summary>
        Swf = 2,

        /// <summary>
        /// MPEG-4 movie
        /// </summary>
        MP4 = 3,
    }
}
