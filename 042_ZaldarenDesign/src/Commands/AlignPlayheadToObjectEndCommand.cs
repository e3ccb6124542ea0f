using System.Collections.Generic;
using System.Linq;
using Zaldaren.Timeline.View.Layers;
using Zaldaren.Windows.Forms;

namespace Zaldaren.Design.Commands;

/// <summary>
/// Moves the playhead to the end of the selected object (the latest end of several).
/// </summary>
[Command("AlignPlayheadToObjectEnd")]
public sealed class AlignPlayheadToObjectEndCommand : AlignPlayheadToCommandBase
{
    internal AlignPlayheadToObjectEndCommand()
    {
    }

    public override string Text => Properties.Resources.AlignPlayheadToObjectEndCommandText;

    protected override int GetTime(IEnumerable<TimeLayer> layers) => layers.Max(layer => layer.TimeLayerContext.EndTime);
}
