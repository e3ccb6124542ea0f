using Zaldaren.Video.Properties;

namespace Zaldaren.Video.Encoding
{
    /// <summary>
    /// Commonly used methods for handling MP3 bit rates.
    /// </summary>
    public static class MP3BitRateDescription
    {
        #region GetDescription()
        /// <summary>
        /// Gets the name of the specified <see cref="MP3BitRate"/>.
        /// </summary>
        /// <param name="mp3BitRate">The MP3 bit rate.</param>
        /// <returns>The name.</returns>
        public static string GetDescription(MP3BitRate mp3BitRate)
        {
            // GetHashCode on an enum returns its underlying integer value. Dividing by 1000 is
            // integer division, so, for example, a value of 128000 is shown as 128 and 96500 as
            // 96.
            return mp3BitRate == MP3BitRate.None ? Properties.Resources.None : string.Format(Properties.Resources.MP3BitRate, mp3BitRate.GetHashCode() / 1000);
        }
        #endregion
    }
}
