using System.ComponentModel;

namespace ElbeLia.AI.Chat.ProjectModel;

/// <summary>
/// How a course delivers its quiz questions to learners. A project holds either question slides in its scenes or question
/// slides in its question bank, and the choice is technical: the learner experience is the same either way.
/// </summary>
public enum QuizDelivery
{
    /// <summary>
    /// The user has not chosen how to deliver the questions yet.
    /// </summary>
    [Description("The user has not chosen how to deliver the questions yet")]
    None,

    /// <summary>
    /// Question slides are built into the scenes themselves.
    /// </summary>
    [Description("Question slides in a scene")]
    QuestionSlides,

    /// <summary>
    /// Question slides live in the project's question bank, and draw slides show them inside a scene.
    /// </summary>
    [Description("Question slides in a question bank, drawn into a scene by a draw slide")]
    QuestionBank,
}
