using Zaldaren.Video.Properties;

namespace Zaldaren.Video.Encoding
{
    /// <summary>
    /// Commonly used methods for handling video bit rates.
    /// </summary>
    public static class VideoBitRateDescription
    {
        #region GetDescription()
        /// <summary>
        /// Gets the name of the specified <see cref="VideoBitRate"/>.
        /// </summary>
        /// <param name="videoBitRate">The video bit rate.</param>
        /// <returns>The name.</returns>
        public static string GetDescription(VideoBitRate videoBitRate)
        {
            // This uses the same formatting as the MP3 rate: the underlying integer value is
            // divided by 1000 with integer division. For example, 1500000 is shown as 1500.
            return videoBitRate == VideoBitRate.None ? Properties.Resources.None : string.Format(Properties.Resources.MP3BitRate, videoBitRate.GetHashCode() / 1000);
        }
        #endregion
    }
}
