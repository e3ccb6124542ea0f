/*
 * Handles a chat tool request to change a slide's duration: it parses the string Id, finds the
 * slide in the document timeline, applies the duration if one was given, and reports the outcome.
 * Every return is a SlideManagementGroupedResult with ActionType.SlideUpdate and a single
 * SlidePropertiesModificationResultItem row. The anonymous Message object becomes the result's
 * ToolResponse. Both failure paths return before anything is written, so a bad Id or a missing
 * slide leaves the document unchanged.
 */
using ElbeLia.AI.Analytics;
using Zaldaren.Text.Xml;
using Zaldaren.ThreeSixty.Model.AI;
using System.Text.Json;
using ElbeLia.AI.Chat.Tools.Slides.Results;
using ElbeLia.AI.Chat.Tools.Slides.Args;
using System.Threading;
using System.Threading.Tasks;

namespace ElbeLia.AI.Chat.Tools.Slides;

/// <summary>
/// Chat tool that updates the slide properties
/// </summary>
/// <param name="document">Microsoft PowerPoint Document</param>
/// <param name="jsonSerializerOptions"><see cref="JsonSerializerOptions"/> used by tool</param>
/// <param name="editApprovalService">Service used to manage the approved state of document edits</param>
[ChatTool]
internal sealed class UpdateSlideTool(Document document, JsonSerializerOptions jsonSerializerOptions, IToolEditApprovalService editApprovalService)
    : ToolSlideBase<UpdateSlideToolArgs>(document, jsonSerializerOptions, editApprovalService)
{
    /// <summary>
    /// Returns information from Powerpoint.
    /// </summary>
    /// <param name="args">Friendly groupTitle for this request, which should be included in <see cref="ToolGroupedResultBase.ToolResponse"/></param>
    /// <returns></returns>
    protected override async Task<ToolResponseBase> RunToolAsync(UpdateSlideToolArgs args, CancellationToken cancellationToken)
    {
        // Slide Ids arrive as strings but the timeline lookup takes an int. For example, "12"
        // parses to 12, while "abc" or null fails and takes this error path.
        if (!int.TryParse(args.Id, out var id))
        {
            // Uses the not-found row description and NotFoundResponse, so an Id that is not a
            // number is shown the same way as a missing slide. The raw Id text is echoed back in
            // both the message and the row.
            SlideManagementGroupedResult result = new(false, new
            {
                Message = $"Cannot update slide properties because the slide Id '{args.Id}' is not a number. Make sure to use the slide id as the new parent id",
            },
                ActionType.SlideUpdate,
                SharedLocalizer.ToolHelp_GetProject_FriendlyGroupTitle,
                [new SlidePropertiesModificationResultItem(false, args.Id.ToStringInvariant(), SharedLocalizer.ToolHelp_GetProject_FriendlyGroupTitle, GroupedResultsLocalizer.FriendlyShapeRequestDescription_ShapeNotFound(args.Id), ResponseType.NotFoundResponse)]);
            return result;
        }

        // A null result means no slide matched this Id, and nothing has been changed yet.
        var slide = Document.Timeline.SelectSlide(id);
        if (slide == null)
        {
            // Same failure shape as the parse error, but the message names the parsed integer Id.
            SlideManagementGroupedResult result = new(false, new
            {
                Message = $"Cannot update slide properties because the project does not have a slide with Id {id}. Make sure to use the slide id as the new parent id",
            },
                ActionType.SlideUpdate,
                SharedLocalizer.ToolHelp_GetProject_FriendlyGroupTitle,
                [new SlidePropertiesModificationResultItem(false, id.ToStringInvariant(), SharedLocalizer.ToolHelp_GetProject_FriendlyGroupTitle, GroupedResultsLocalizer.FriendlyShapeRequestDescription_ShapeNotFound(id.ToStringInvariant()), ResponseType.NotFoundResponse)]);
            return result;
        }

        // Update the slide properties
        if (args.DurationMilliseconds is { } durationMilliseconds)
        {
            // The float is applied exactly as given. For example, 2500 sets the slide to two and a
            // half seconds.
            slide.DurationMilliseconds = durationMilliseconds;

            // Only this path reports a modified slide, carrying the slide name into the
            // row description.
            return new SlideManagementGroupedResult(
                true,
                new
                {
                    Message = $"Successfully modified slide id {id}",
                },
                ActionType.SlideUpdate,
                SharedLocalizer.ToolHelp_GetProject_FriendlyGroupTitle,
                [new SlidePropertiesModificationResultItem(true, id.ToStringInvariant(), SharedLocalizer.ToolHelp_GetProject_FriendlyGroupTitle, GroupedResultsLocalizer.FriendlyShapeRequestDescription_ShapeFound(id.ToStringInvariant(), slide.Name), ResponseType.SuccessResponse)]);   
        }
        
        // Get our list of modified slides
        SlideManagementGroupedResult noChangesResult = new(true, new
        {
            Message = $"Successfully queried for slide properties with ID '{id}', but no changes were requested",
        },
            ActionType.SlideUpdate,
            SharedLocalizer.ToolHelp_GetProject_FriendlyGroupTitle,
            [new SlidePropertiesModificationResultItem(true, id.ToStringInvariant(), SharedLocalizer.ToolHelp_GetProject_FriendlyGroupTitle, GroupedResultsLocalizer.FriendlyShapeRequestDescription_ShapeFound(id.ToStringInvariant(), slide.Name), ResponseType.SuccessResponse)]);
        // Reached only when DurationMilliseconds is null. It still reports success with the slide
        // found, but the message tells the caller that no changes were made.
        return noChangesResult;
    }
}
