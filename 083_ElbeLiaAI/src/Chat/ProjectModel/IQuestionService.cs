/*
 * Declares question operations on a project. They describe a placement target, insert questions,
 * read, update and remove single questions, and plan question banks with draw slides. The mutating
 * async methods take an optional undo group from the aliased Zaldaren.Undo and a cancellation
 * token, and both default, so callers may omit them. InsertQuestionsAsync takes the target
 * together with a PlacementTargetDescription, the type that DescribePlacementTargetAsync returns.
 * The nested records carry the results: placed questions with an optional notice, a target kind
 * and display name, id and name references, and slide and scene details for a draw slide.
 */
using Undo = Zaldaren.Undo;
using ElbeLia.AI.Chat.Workflows.QuizWorkflow.Shared.Questions;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace ElbeLia.AI.Chat.ProjectModel;

internal interface IQuestionService
{
    Task<PlacementTargetDescription> DescribePlacementTargetAsync(QuestionPlacementTarget target, CancellationToken cancellationToken = default);
    Task<QuestionPlacementResult> InsertQuestionsAsync(IReadOnlyList<BaseQuestion> questions, QuestionPlacementTarget target, PlacementTargetDescription targetDescription, Undo.IUndoGroup? undo = null, CancellationToken cancellationToken = default);
    Task<QuestionBankPlan> DescribeQuestionBankAsync(QuestionPlacementTarget target, CancellationToken cancellationToken = default);
    Task<DrawSlideResult> AddDrawSlideIfMissingAsync(string questionSlideId, QuestionPlacementTarget target, Undo.IUndoGroup? undo = null, CancellationToken cancellationToken = default);
    BaseQuestion? GetQuestion(string id);
    IReadOnlyCollection<BaseQuestion> GetQuestions(string sceneOrQuestionBankId);
    bool IsGradedQuestion(string id);
    bool SupportsChoicePoints(string id);
    string? GetQuestionParentId(string id);
    Task<bool> RemoveQuestionAsync(string id, Undo.IUndoGroup? undo = null, CancellationToken cancellationToken = default);
    Task<bool> UpdateQuestionAsync(BaseQuestion question, string id, Undo.IUndoGroup? undo = null, CancellationToken cancellationToken = default);

    public enum PlacementTargetKind
    {
        Slide,
        Scene,
        QuestionBank,
    }

    /// <summary>
    /// PlacementNotice is nullable, so a result may carry no notice at all.
    /// </summary>
    public sealed record QuestionPlacementResult(IReadOnlyList<BaseQuestion> Questions, string? PlacementNotice);
    public sealed record PlacementTargetDescription(PlacementTargetKind Kind, string DisplayName);
    public sealed record ProjectItemReference(string Id, string Name);
    /// <summary>
    /// Both bank references are nullable, so a plan can lack either, while DrawSlides is a list
    /// that may hold any number of slides.
    /// </summary>
    public sealed record QuestionBankPlan(ProjectItemReference? QuestionBank, ProjectItemReference? EmptyQuestionBank, IReadOnlyList<ProjectItemReference> DrawSlides);
    public sealed record DrawSlideResult(string SlideId, string SlideName, string SceneId, string SceneName, bool LocationWasMissing);
}
