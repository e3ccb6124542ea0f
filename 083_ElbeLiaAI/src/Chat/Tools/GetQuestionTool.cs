/*
 * Returns full quiz question details for one or more question slide ids, each paired with
 * references to the shapes the question draws on. Ids are deduplicated and looked up through the
 * question service, and unknown ones are silently dropped. Each question's source ids are resolved
 * to shapes through the project model helper. Shapes that cannot be found are skipped, and each
 * remaining shape becomes a reference that carries its unique key and the display name of its
 * slide.
 */
using System.ComponentModel;
using System.Linq;
using Zaldaren.Design;
using static Zaldaren.Design.Theme;
using Zaldaren.Enums;
using ElbeLia.AI.Analytics;
using ElbeLia.AI.Chat.ProjectModel;
using ElbeLia.AI.Chat.Tools.Args;
using ElbeLia.AI.Chat.Tools.ToolResults;
using Zaldaren.Undo;

namespace ElbeLia.AI.Chat.Tools;

/// <summary>
/// Represents a tool that supports the display or collection of information related to sources, such as quiz questions.
/// </summary>
[Description("""
    Gets full quiz question information, including the question text, answers, feedback, topics, and source shape information.
    Use when the user asks what sources a quiz/question uses or asks to inspect existing quiz question details. Accepts one or more question slide ids.
""")]
internal sealed class GetQuestionTool : SyncToolBase<GetQuizToolArgs>
{
    private readonly IQuestionService questionService;
    private readonly ProjectModelHelper projectModelHelper;

    public override ResponseType ResponseType => ResponseType.Conversation;

    public GetQuestionTool(IQuestionService questionService, ProjectModelHelper projectModelHelper)
    {
        this.questionService = questionService;
        this.projectModelHelper = projectModelHelper;
    }
    
    /// <inheritdoc />
    protected override IToolResult Execute(string toolCallId, GetQuizToolArgs args, IUndoGroup undoGroup)
    {
        // Covers a null args object as well as a null or empty id array.
        if (args?.QuestionSlideIds is not { Length: > 0 })
        {
            return ToolResult.Failure("No slide IDs were provided.");
        }
        // For ids [a, a, b] only a and b are looked up; if b yields null, one response remains.
        // Null SourceIds produce an empty reference array, and a shape with no slide gets a null
        // Name.
        var questionResponses = args.QuestionSlideIds.Distinct().Select(questionService.GetQuestion).Where(question => question is not null).Select(question => new QuestionChatResponse(question, question.SourceIds?.Distinct().Select(projectModelHelper.GetShapeFromId).Where(shape => shape is not null).Select(shape => new ChatReference
        {
            UniqueKey = ((Zaldaren.Collections.ICollectionItem)shape).UniqueKey,
            Name = shape.Slide?.DisplayName,
            AdditionalInformation = $"The unique key identifies a shape. The name is the slide that shape belongs to"
        }).ToArray() ?? [])).ToArray();

        // When every id fails to resolve, the result reuses the empty-input failure text, even
        // though ids were supplied.
        return questionResponses.Length == 0
            ? ToolResult.Failure("No slide IDs were provided.")
            : ToolResult.Success(questionResponses);
    }
}
