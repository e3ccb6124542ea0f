/*
 * Changes slide-level settings requested by the assistant, which at present means only the
 * timeline duration. Execute resolves the slide by id and registers it with the undo group. It
 * then lets SetDuration apply the value, raising it when needed, and returns any explanatory
 * message together with a fresh SlideBaseModel snapshot of size and timing. The tool begins on the
 * main thread and reports its work as an Update response.
 */
using System.ComponentModel;
using System.Globalization;
using Zaldaren.Collections.Generic;
using Zaldaren.Design;
using Zaldaren.Design.UI;
using ElbeLia.AI.Analytics;
using ElbeLia.AI.Chat.Context.Args;
using ElbeLia.AI.Chat.ProjectModel;
using ElbeLia.AI.Chat.Tools.ToolResults;
using Zaldaren.Timeline.Interfaces.Model;
using Zaldaren.Undo;

namespace ElbeLia.AI.Chat.Tools;

[Description("Updates properties of the slide, like timeline duration.")]
internal class UpdateSlideTool : SyncToolBase<SlideBaseModel>, IToolBeginsOnMainThread
{
    private readonly ProjectModelHelper projectModelHelper;
    private readonly IStorylineContext storylineContext;

    public override ResponseType ResponseType => ResponseType.Update;

    public UpdateSlideTool(
        ProjectModelHelper projectModelHelper,
        IStorylineContext storylineContext)
    {
        this.projectModelHelper = projectModelHelper;
        this.storylineContext = storylineContext;
    }

    protected override IToolResult Execute(string toolCallId, SlideBaseModel args, IUndoGroup undoGroup)
    {
        ISlideBase slide = this.projectModelHelper.GetSlideBaseFromId(args.Id);

        if (slide == null)
        {
            // An unknown id ends the call with a failure before anything is added to the undo
            // group or changed.
            return ToolResult.Failure(string.Format(CultureInfo.InvariantCulture, "Slide with id '{0}' not found.", args.Id));
        }

        // The slide is added to the undo group before its duration is touched, so the change can
        // be rolled back as part of this call.
        undoGroup.Add(slide);

        string resultMessage = string.Empty;
        // The message stays empty unless SetDuration had to adjust the requested value.
        resultMessage += this.SetDuration(slide, args.DurationMilliseconds);

        return ToolResult.Success(
            (resultMessage,
            new SlideBaseModel(slide, new SlideBaseContextArgs { Size = true, Timing = true })));
    }

    private string SetDuration(ISlideBase slide, float? duration)
    {
        if (!duration.HasValue)
        {
            // A missing duration means no change and no message.
            return string.Empty;
        }

        // Picks the time layer whose minimum end time is largest. No slide duration shorter than
        // that value is accepted.
        var maxTimeLayer = slide.GetTimeLayerContexts().MaxBy(timeLayerContext => timeLayerContext.GetMinEndTime());

        // The float is truncated toward zero, so 2500.9 becomes 2500 ms.
        int targetDuration = (int)duration;
        string resultMessage = string.Empty;
        if (maxTimeLayer is not null)
        {
            int maxTimeLayerMinEndTime = maxTimeLayer.GetMinEndTime();

            // For example, a request for 3000 ms with a layer that must end at 5000 ms sets the
            // duration to 5000 and explains why in the message.
            if (targetDuration < maxTimeLayerMinEndTime)
            {
                resultMessage =
                    $"The slide duration cannot be set to {targetDuration} milliseconds because of {maxTimeLayer.Time?.TimelineRowDisplayName ?? "something on the timeline"}. It is being set to {maxTimeLayerMinEndTime} milliseconds instead.";
                targetDuration = maxTimeLayerMinEndTime;
            }
        }

        this.SetProperty(duration, _ => slide.Duration = targetDuration);
        // Redraws the timeline so the view shows the new duration.
        storylineContext.SlideView.Timeline.Invalidate(true);
        return resultMessage;
    }
}
