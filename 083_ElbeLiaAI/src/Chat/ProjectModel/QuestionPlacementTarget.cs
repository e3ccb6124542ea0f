using System.ComponentModel;

namespace ElbeLia.AI.Chat.ProjectModel;

/// <summary>
/// How new questions reach the learner, and where they go. A question is either a slide in the course, or one of
/// several questions in a question bank that a draw slide shows the learner.
/// </summary>
/// <param name="Delivery">How the questions are added: QuestionSlides, QuestionBank (question slides in a question bank, drawn into the course by a draw slide that this tool adds when nothing draws from the bank yet, unless skipDrawSlide is true), or None while the user has not chosen.</param>
/// <param name="TargetId">The unique id of where the new slide or slides go in the course: a slide in a regular scene to insert next to, or a scene to add to the end of. For QuestionSlides these are the question slides; for QuestionBank it is the draw slide. Null for a new scene.</param>
/// <param name="InsertBefore">Used only when targetId is a slide. True to insert before it, so the first new slide takes its position ("at 2.3", "before 2.3", "at the start of scene 2"). False to insert after it ("after 2.3", "after this slide").</param>
/// <param name="QuestionBankId">For QuestionBank only: the unique id of an existing question bank to add the questions to. Null for a new question bank.</param>
/// <param name="SkipDrawSlide">For QuestionBank only: true when the user asked not to add a draw slide. False adds one when nothing draws from the question bank yet.</param>
public sealed record QuestionPlacementTarget(
    [property: Description("How the questions are added: QuestionSlides, QuestionBank (question slides in a question bank, drawn into the course by a draw slide that this tool adds when nothing draws from the bank yet, unless skipDrawSlide is true), or None while the user has not chosen.")] QuizDelivery Delivery,
    [property: Description("The unique id of where the new slide or slides go in the course: a slide in a regular scene to insert next to, or a scene to add to the end of. For QuestionSlides these are the question slides; for QuestionBank it is the draw slide. Null for a new scene.")] string? TargetId = null,
    [property: Description("Used only when targetId is a slide. True to insert before it, so the first new slide takes its position (\"at 2.3\", \"before 2.3\", \"at the start of scene 2\"). False to insert after it (\"after 2.3\", \"after this slide\").")] bool InsertBefore = false,
    [property: Description("For QuestionBank only: the unique id of an existing question bank to add the questions to. Null for a new question bank.")] string? QuestionBankId = null,
    [property: Description("For QuestionBank only: true when the user asked not to add a draw slide. False adds one when nothing draws from the question bank yet.")] bool SkipDrawSlide = false);
