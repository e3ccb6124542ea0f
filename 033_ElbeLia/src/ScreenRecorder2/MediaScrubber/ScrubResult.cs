namespace ElbeLia.ScreenRecorder2.MediaScrubber;

/// <summary>Create the ScrubResult class.</summary>
public record ScrubResult
{
    /// <summary>Gets or sets the text replaced count.</summary>
    /// <value>The text replaced count.</value>
    public int TextReplacedCount { get; init; }
    /// <summary>Gets or sets the picture replaced count.</summary>
    /// <value>The picture replaced count.</value>
    public int PictureReplacedCount { get; init; }
    /// <summary>Gets or sets the sound replaced count.</summary>
    /// <value>The sound replaced count.</value>
    public int SoundReplacedCount { get; init; }
    /// <summary>Gets or sets the video replaced count.</summary>
    /// <value>The video replaced count.</value>
    public int VideoReplacedCount { get; init; }
    /// <summary>Gets or sets the course thumbnail replaced.</summary>
    /// <value>The course thumbnail replaced.</value>
    public bool CourseThumbnailReplaced { get; init; }
    /// <summary>Gets or sets the resource urls replaced.</summary>
    /// <value>The resource urls replaced.</value>
    public int ResourceUrlsReplaced { get; init; }
    /// <summary>Gets or sets the slides processed.</summary>
    /// <value>The slides processed.</value>
    public int SlidesProcessed { get; init; }
}
