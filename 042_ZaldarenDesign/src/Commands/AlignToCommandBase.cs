/*
 * Base for commands that move the selected timeline layers to start at a given time. AlignToTime
 * opens an undo group and a timing update on the current slide, then runs AlignLayer over each
 * selected layer, recursing into layers that have children. It then ends the timing update and
 * repaints the timeline table. Subclasses supply the transaction name used for both the undo group
 * and the timing update.
 */
using Zaldaren.Timeline.Interfaces.Model;
using Zaldaren.Timeline.Model;
using Zaldaren.Timeline.View.Layers;

namespace Zaldaren.Design.Commands;

public abstract class AlignToCommandBase : BaseCommand
{
    #region Properties

    protected abstract string TransactionName
    {
        get;
    }

    #endregion

    #region Methods

    protected void AlignToTime(int time)
    {
        var totalTime = ProjectFile.TimelineService.TimeManager.TotalDuration;

        // Nothing happens when no slide is being edited, or when the target time equals the
        // timeline's total duration.
        if (EditingSlide && time != totalTime)
        {
            var slide = ProjectProvider.CurrentSlideBase;

            using (var @group = UndoManager.BeginUndoGrouping(TransactionName))
            {
                // The slide is registered with the undo group before any layer is touched.
                @group.Add(slide);

                // ReSharper disable once ExplicitCallerInfoArgument
                var restore = slide.BeginTimingUpdate(TransactionName, true);
                // The finally block ends the timing update even if aligning a layer throws, but
                // only when BeginTimingUpdate returned a restore value.
                try
                {
                    foreach (TimeLayer layer in slide.Shapes.TimeLayers.SelectedLayers)
                        AlignLayer(layer, slide.TotalDuration, time);
                }
                finally
                {
                    if (restore is not null)
                        slide.EndTimingUpdate(restore, true, true);
                }

                // The repaint happens after EndTimingUpdate, so the table draws the final timings.
                MainForm.SlideView.Timeline.View.TimelineTable.Invalidate();
            }
        }
    }

    /// <summary>
    /// Layers with children are not changed themselves; the same time is applied to every
    /// descendant. Each leaf loses AlwaysShow and gets the new StartTime.
    /// </summary>
    private void AlignLayer(TimeLayer layer, int slideDuration, int time)
    {
        void SetShowUntilEndDuration()
        {
            if (layer.TimeLayerContext.ShowUntilEnd)
                layer.TimeLayerContext.SetDuration(slideDuration - time, true);
        }

        // if the layer has child layers, need to move them all (recursively)...
        if (layer.Time.HasChildren)
        {
            foreach (var childLayer in layer.ChildLayers)
                AlignLayer(childLayer, slideDuration, time);
        }
        else
        {
            layer.TimeLayerContext.AlwaysShow = false;

            // The order keeps start plus duration within the slide for show-until-end layers. With
            // slideDuration 10000 and start 2000, moving to 5000 shrinks the duration to 5000
            // first and then sets the start. Moving to 1000 sets the start first and then grows
            // the duration to 9000. In both cases no step ends past 10000.
            bool delayIsEarlier = time > layer.TimeLayerContext.StartTime;
            if (delayIsEarlier)
                SetShowUntilEndDuration();

            layer.TimeLayerContext.StartTime = time;

            if (!delayIsEarlier)
                SetShowUntilEndDuration();
        }
    }

    #endregion
}
