using System.Collections.Generic;
using System.Linq;
using Zaldaren.Timeline.View.Layers;
using Zaldaren.Windows.Forms;

namespace Zaldaren.Design.Commands;

/// <summary>
/// Moves the playhead to the start of the selected object (the earliest start of several).
/// </summary>
[Command("AlignPlayheadToObjectStart")]
public sealed class AlignPlayheadToObjectStartCommand : AlignPlayheadToCommandBase
{
    internal AlignPlayheadToObjectStartCommand()
    {
    }

    public override string Text => Properties.Resources.AlignPlayheadToObjectStartCommandText;

    protected override int GetTime(IEnumerable<TimeLayer> layers) => layers.Min(layer => layer.TimeLayerContext.StartTime);
}
