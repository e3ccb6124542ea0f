using System;
using Zaldaren.Runtime.Serialization;

namespace Zaldaren.Design.Ai.Avatars;

/// <summary>
/// Generation data used to track avatar AI feedback state.
/// </summary>
[Serializable]
public sealed record AiAvatarGenerationData : IAiGenerationData
{
    /// <summary>
    /// Initializes a new instance of the <see cref="AiAvatarGenerationData"/> class.
    /// </summary>
    /// <param name="feedbackGiven">A value indicating whether feedback has been given.</param>
    public AiAvatarGenerationData(bool feedbackGiven)
    {
        // Only the feedback flag is set here. AssetId starts null and IsWatermarked starts false
        // until WithWatermarkState supplies them.
        FeedbackGiven = feedbackGiven;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="AiAvatarGenerationData"/> class as a copy of another instance.
    /// </summary>
    /// <param name="other">The instance to copy.</param>
    /// <param name="copyOptions">The options used when copying.</param>
    public AiAvatarGenerationData(AiAvatarGenerationData other, CopyOptions copyOptions)
        : this(other)
    {
    }

    /// <inheritdoc />
    public bool FeedbackGiven { get; set; }

    /// <inheritdoc />
    public string? AssetId { get; set; }

    /// <inheritdoc />
    public bool IsWatermarked { get; set; }

    /// <summary>
    /// Returns an updated copy of the provided data with the feedback state set.
    /// </summary>
    /// <param name="existing">The existing data to clone.</param>
    /// <param name="feedbackGiven">A value indicating whether feedback has been given.</param>
    /// <returns>The cloned generation data.</returns>
    public static AiAvatarGenerationData WithFeedbackGiven(
        IGenerationData? existing,
        bool feedbackGiven)
    {
        // `with` copies every member, so AssetId and IsWatermarked carry over. The existing object
        // is never modified, so the caller must keep the returned instance.
        return AsAvatarData(existing) with
        {
            FeedbackGiven = feedbackGiven
        };
    }

    /// <summary>
    /// Returns an updated copy of the provided data with the asset identifier and watermark state set.
    /// </summary>
    /// <param name="existing">The existing data to clone.</param>
    /// <param name="assetId">The associated asset identifier.</param>
    /// <param name="isWatermarked">A value indicating whether the asset is watermarked.</param>
    /// <returns>The cloned generation data.</returns>
    public static AiAvatarGenerationData WithWatermarkState(
        IGenerationData? existing,
        string? assetId,
        bool isWatermarked)
    {
        // FeedbackGiven is kept from the existing data, so the two With methods can run in either
        // order without losing each other's state.
        return AsAvatarData(existing) with
        {
            AssetId = assetId,
            IsWatermarked = isWatermarked
        };
    }

    /// <summary>
    /// Casts or creates the current avatar generation data.
    /// </summary>
    /// <param name="existing">The existing generation data.</param>
    /// <returns>Avatar generation data.</returns>
    private static AiAvatarGenerationData AsAvatarData(IGenerationData? existing)
    {
        // Null, or generation data of any other type, starts a fresh instance with no feedback, no
        // asset and no watermark. Nothing from another type is carried over.
        return existing as AiAvatarGenerationData ?? new AiAvatarGenerationData(false);
    }
}
