namespace ElbeLia.Import.Quizmaker;

/// <summary>
/// An unset verb reads as None (0), and GotoSlide takes the next number after Url, 5.
/// </summary>
public enum QuizmakerFeedbackActionVerb
{
    /// <summary>
    /// None
    /// </summary>
    None = 0,

    /// <summary>
    /// Close the window
    /// </summary>
    CloseWindow = 1,

    /// <summary>
    /// Go to the next slide
    /// </summary>
    Next = 2,

    /// <summary>
    /// Go to the previous slide
    /// </summary>
    Previous = 3,

    /// <summary>
    /// Open a URL.
    /// </summary>
    Url = 4,

    GotoSlide = 5
}
