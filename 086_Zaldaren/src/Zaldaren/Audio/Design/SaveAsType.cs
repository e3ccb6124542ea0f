using System.ComponentModel;

namespace Zaldaren.Audio.Design
{
    /// <summary>
    /// Each value's Description attribute holds the file extension to use for it, so a new value
    /// needs one too.
    /// </summary>
    public enum SaveAsType
    {
        /// <summary>
        /// Microsoft Wave file
        /// </summary>
        [Description(".wav")]
        SaWav,
        /// <summary>
        /// MPEG Layer-3 file
        /// </summary>
        [Description(".mp3")]
        SaMp3,
        /// <summary>
        /// Raw pcm data, no header
        /// </summary>
        [Description(".raw")]
        SaRaw
    }
}
