/*
 * Stretches a slide's timeline to its longest object. ReTimeSlide finds the largest minimum end
 * time among the slide's time layers. It then extends every leaf layer set to always show or show
 * until the end so that the layer ends at that time, and sets the slide's duration to match. Each
 * changed layer is added to the undo group before it changes.
 */
#region Using Directives

using System;
using System.Collections.Generic;

using Zaldaren.Model;
using Zaldaren.Timeline.Interfaces.Model;
using Zaldaren.Undo;

#endregion

namespace Zaldaren.Design.Commands;

public sealed class FitTimelineToLongestObjectCommand : ReTimeTimelineBaseCommand
{
    #region Properties

    public override string Text
    {
        get { return Design.Properties.Resources.FitTimelineToLongestCommandText; }
    }

    protected override string? TransactionName
    {
        get { return Design.Properties.Resources.FitTimelineToLongestTransactionName; }
    }

    #endregion

    #region Methods

    protected override void ReTimeSlide(ISlideBase? slide, IUndoGroup? undoGroup)
    {
        int endTime = 0;
        // Compute maximum end time.
        bool hasFixedEndTime = false;
        // The same top-level contexts are used both to find the end time and to apply it.
        IList<ITimeLayerContext> timeLayerContexts = slide.GetTimeLayerContexts();
        foreach (ITimeLayerContext timeLayerContext in timeLayerContexts)
        {
            endTime = Math.Max(endTime, timeLayerContext.GetMinEndTime());
            if (timeLayerContext.GetHasFixedEndTime())
            {
                hasFixedEndTime = true;
            }
        }

        // Nothing changes when no layer has a positive end time, or when no layer has a fixed end
        // time to fit to.
        if (endTime <= 0 || !hasFixedEndTime)
        {
            return;
        }

        // Update duration for each child that should always show or show until end.
        foreach (ITimeLayerContext timeLayerContext in timeLayerContexts)
        {
            SetEndTime(timeLayerContext, undoGroup, endTime);
        }

        // Update slide duration.
        slide.Duration = endTime;
    }

    /// <summary>
    /// Recurses into groups and changes only leaf layers. Group layers are still recorded for undo.
    /// </summary>
    private static void SetEndTime(ITimeLayerContext timeLayerContext, IUndoGroup? undoGroup, int endTime)
    {
        undoGroup.Add(timeLayerContext);
        if (timeLayerContext.HasChildren)
        {
            foreach (ITimeLayerContext child in timeLayerContext.Children)
            {
                SetEndTime(child, undoGroup, endTime);
            }
        }
        else
        {
            if (timeLayerContext.AlwaysShow || timeLayerContext.ShowUntilEnd)
            {
                // Example: with an end time of 5000 and a start of 1200, the duration becomes
                // 3800. Leaves that are not always-show or show-until-end keep their own duration.
                timeLayerContext.Duration = endTime - timeLayerContext.StartTime;
            }
        }
    }

    protected override void OnUpdate()
    {
        // A missing slide makes the comparison false, so the command is disabled, and it is also
        // disabled when the slide has no timed children.
        Enabled = ProjectProvider.CurrentSlideBase?.TimeLayerContext.Time.GetChildrenAsITime().Count > 0;
    }

    #endregion
}
