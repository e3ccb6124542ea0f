using System.Collections.Generic;
using System.Linq;
using Zaldaren.ClosedCaptionsEditor.ViewModel;

namespace Zaldaren.ClosedCaptionsEditor.UndoRedo;

/// <summary>
/// One undoable change to a caption on the timeline.
/// </summary>
public abstract class TimelineModification
{
    public abstract Caption Caption { get; }

    public abstract void Undo();

    public abstract void Redo();
}

/// <summary>
/// Several modifications undone and redone as one; the latest is first, the order undo runs them.
/// </summary>
public sealed class AggregateTimelineModification : TimelineModification
{
    private readonly List<TimelineModification> modificationsAddFirst = new();

    public IReadOnlyList<TimelineModification> ModificationsAddFirst => modificationsAddFirst;

    public override Caption Caption => modificationsAddFirst.First().Caption;

    public void Add(TimelineModification modification) => modificationsAddFirst.Insert(0, modification);

    public override void Undo()
    {
        foreach (var modification in modificationsAddFirst)
        {
            modification.Undo();
        }
    }

    public override void Redo()
    {
        for (var index = modificationsAddFirst.Count - 1; index >= 0; index--)
        {
            modificationsAddFirst[index].Redo();
        }
    }
}
