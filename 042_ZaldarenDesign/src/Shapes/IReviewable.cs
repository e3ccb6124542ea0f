namespace Zaldaren.Design.Shapes;

/// <summary>
/// Meant for questions (fill in the blank, multiple choice, etc.)
/// </summary>
public interface IReviewable
{
    /// <summary>
    /// These review and retry options are settings per question.
    /// </summary>
    bool ShowCorrectIncorrectInReview { get; set; }
    bool ReviewIncorrectQuestionsOnly { get; set; }
    bool ResetIncorrectQuestionsOnly { get; set; }
}
