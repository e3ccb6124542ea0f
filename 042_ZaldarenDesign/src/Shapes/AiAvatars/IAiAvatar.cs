using System.Drawing;

namespace Zaldaren.Design.Shapes.AiAvatars
{
    /// <summary>
    /// Defines the contract for an AI avatar shape, including media and presentation-related properties.
    /// </summary>
    /// <remarks>An AI avatar represents a digital character that can be embedded within a presentation or
    /// interactive media. Implementers should expose properties for associated video, audio, captions, and descriptions
    /// to support accessibility and rich media experiences.</remarks>
    public interface IAiAvatar : IShape, IScoringDataProvider, IShapeInitializesFromAsset
    {
        /// <summary>
        /// Gets or sets the URL of the associated video resource.
        /// </summary>
        string VideoUrl { get; set; }

        /// <summary>
        /// Gets or sets the URL for the thumbnail image associated with the AI avatar.
        /// </summary>
        string ThumbUrl { get; set; }

        /// <summary>
        /// Gets or sets the URL of the associated audio resource.
        /// </summary>
        string AudioUrl { get; set; }

        /// <summary>
        /// Gets or sets the URL of the closed captions resource.
        /// </summary>
        string ClosedCaptionsUrl { get; set; }

        /// <summary>
        /// Gets or sets a description that provides information about the associated item.
        /// </summary>
        string Description { get; set; }
        /// <summary>
        /// Initializes the avatar on the given slide together with a System.Drawing image. This
        /// contract does not say who disposes the image or whether a null slide or image is
        /// accepted, so callers should not rely on either.
        /// </summary>
        void InitializeOnSlide(ISlideBase slide, Image image);
    }
}
