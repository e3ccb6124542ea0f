using Zaldaren.Configuration;

namespace Zaldaren.ThreeSixty.Model
{
    /// <summary>
    /// Controls how much detail the AI generates when captioning an image.
    /// </summary>
    public enum AiConnectImageCaptionMode
    {
        /// <summary>
        /// One concise, action-oriented sentence optimized for screen readers
        /// (e.g. assistive-tech users listening to the caption aloud).
        /// </summary>
        [ApiString("accessible")] Accessible,

        /// <summary>One or two sentences describing the image's main subject.</summary>
        [ApiString("concise")] Concise,

        /// <summary>Three or four sentences with full detail of subject, action, background and style.</summary>
        [ApiString("verbose")] Verbose
    }
}
