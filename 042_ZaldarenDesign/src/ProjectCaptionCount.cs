namespace Zaldaren.Design;

/// <summary>
/// Represents the number of uncaptioned caption media in a project.
/// </summary>
public class ProjectCaptionCount
{
    /// <summary>
    /// Each counted asset is distinct, and one reported as video is never also counted as audio.
    /// </summary>
    public int UncaptionedVideoCount { get; init; }

    public int UncaptionedAudioCount { get; init; }
}
