using System.Xml.Serialization;

namespace Zaldaren.DataModel.Enums
{
    /// <summary>
    /// Enum representing the seek playback state for the movie.
    /// </summary>
    public enum SeekPlaybackState
    {
        /// <summary>
        /// Play the movie after seeking.
        /// </summary>
        Play,

        /// <summary>
        /// Pause the movie after seeking.
        /// </summary>
        Pause
    }
}
