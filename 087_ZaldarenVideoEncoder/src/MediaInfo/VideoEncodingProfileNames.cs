/*
 * Internal string constants holding H.264 profile names as display text, including the space in
 * Constrained Baseline, so comparisons must match that spelling exactly.
 */
namespace Zaldaren.Video.Encoder.MediaInfo;
internal static class VideoEncodingProfileNames
{
    public const string ProfileBaselineName = "Baseline";
    public const string ProfileConstrainedBaselineName = "Constrained Baseline";
    public const string ProfileHighName = "High";
    public const string ProfileMainName = "Main";
}
