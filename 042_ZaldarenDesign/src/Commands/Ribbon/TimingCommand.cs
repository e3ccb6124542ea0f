/*
 * Ribbon command that collects the distinct time layer contexts behind the selected timeline
 * layers, passes them to Timing.Show, and then redraws the timeline table. It is enabled and shown
 * only when layers are selected and none of their time objects has children.
 */
using Zaldaren.Design.Properties;
using Zaldaren.Design.UI;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Resources;
using Zaldaren.Timeline.Interfaces.Model;
using Zaldaren.Timeline.View.Layers;
using Timing = Zaldaren.Design.UI.Timing;
using System.Collections.Generic;
using System.Linq;

namespace Zaldaren.Design.Commands.Ribbon;

public sealed class TimingCommand : BaseCommand
{
    internal TimingCommand()
    {
        Events = ProjectEvent.None;
        Image = StockResources.GetSharedImage(StockImages.StateButtonTime);
    }

    public override string Text => Properties.Resources.TimingDotDotDot;

    public override string ToolTipTitle => string.Empty;

    protected override void OnExecute(params object[] values)
    {
        var selectedLayers = (IReadOnlyList<Layer>)Timeline.View.TimelineTable.SelectedLayers;
        var timeLayerContexts = new List<ITimeLayerContext>();
        // The pattern test also guards against a null selection; when nothing is selected, an
        // empty list is still passed to Timing.Show.
        if (selectedLayers is { Count: > 0 })
        {
            foreach (TimeLayer layer in selectedLayers)
            {
                ITimeLayerContext timeLayerContext = layer.TimeLayerContext;
                // Several layers can share one context; the Contains check keeps each context
                // once, in first-seen order.
                if (!timeLayerContexts.Contains(timeLayerContext))
                    timeLayerContexts.Add(timeLayerContext);
            }
        }
        Timing.Show(timeLayerContexts);
        Timeline.View.TimelineTable.Invalidate();
    }

    public bool SelectedTimeLayersHaveChildren =>
        Timeline.View.TimelineTable.SelectedLayers.Any(layer => ((TimeLayer)layer).Time.HasChildren);

    protected override void OnUpdate()
    {
        Enabled = Timeline.View.TimelineTable.SelectedLayers.Count > 0 && !SelectedTimeLayersHaveChildren;
        Visible = Enabled;
    }
}
