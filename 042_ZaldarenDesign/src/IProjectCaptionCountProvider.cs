using System.Collections.Generic;

namespace Zaldaren.Design
{
    /// <summary>
    /// Counts and lists media that lack captions, limited to the primary media.
    /// </summary>
    public interface IProjectCaptionCountProvider
    {
        /// <summary>
        /// Whether the project contains at least one uncaptioned media file.
        /// </summary>
        bool AnyUncaptionedPrimaryMedia();

        public ProjectCaptionCount UncaptionedPrimaryMediaCounts();

        IList<IMediaAsset> UncaptionedPrimaryMediaAssets();

        IList<IMediaAsset> UncaptionedPrimaryMediaVideos();

        IList<IMediaAsset> UncaptionedPrimaryMediaAudio();
    }
}
