using System.Collections.Generic;
using System.Linq;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Shapes.Controls;
using Zaldaren.Model;
using Zaldaren.Timeline.Interfaces.Model;
using Zaldaren.Timeline.Model;
using Zaldaren.Undo;

namespace Zaldaren.Design.Commands;

/// <summary>
/// Resets the slide's timeline to the timing a new slide gives its objects (as it times a shape
/// added at the start): every object starts at the beginning, video and audio keep their length,
/// the others show until the end, and the slide lasts its default length or until its longest
/// media ends.
/// </summary>
public sealed class ResetTimelineToDefaultCommand : ReTimeTimelineBaseCommand
{
    public override string Text => Properties.Resources.ResetTimelineToDefaultCommandText;

    protected override string TransactionName => Properties.Resources.ResetTimelineToDefaultTransactionName;

    protected override void ReTimeSlide(ISlideBase slide, IUndoGroup undoGroup)
    {
        IList<ITimeLayerContext> contexts = slide.GetTimeLayerContexts();
        foreach (ITimeLayerContext context in contexts)
            Reset(context, undoGroup);

        int endTime = contexts.Select(context => context.GetMinEndTime()).Prepend(TimeManagerTimingProperties.DefaultTotalDuration).Max();
        foreach (ITimeLayerContext context in contexts)
            ShowUntil(context, endTime);
        slide.Duration = endTime;
    }

    private static void Reset(ITimeLayerContext context, IUndoGroup undoGroup)
    {
        // Each object is recorded before it changes so the reset can be undone.
        undoGroup.Add(context);
        if (context.HasChildren)
        {
            foreach (ITimeLayerContext child in context.Children)
                Reset(child, undoGroup);
            return;
        }

        context.StartTime = 0;
        context.AlwaysShow = false;
        context.ShowUntilEnd = context.Time is not (IVideoShape or ISound);
    }

    private static void ShowUntil(ITimeLayerContext context, int endTime)
    {
        if (context.HasChildren)
            context.Children.ForEach(child => ShowUntil(child, endTime));
        else if (context.ShowUntilEnd)
            context.Duration = endTime;
    }

    protected override void OnUpdate()
    {
        Enabled = ProjectProvider.CurrentSlideBase is not null;
    }
}
