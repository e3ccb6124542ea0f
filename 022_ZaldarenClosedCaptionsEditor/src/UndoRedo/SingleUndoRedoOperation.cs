using System;
using System.Collections.Generic;
using System.Linq;

namespace Zaldaren.ClosedCaptionsEditor.UndoRedo;

/// <summary>
/// While one is open on this thread, timeline modifications are gathered, and on dispose each
/// stack gets them as one <see cref="AggregateTimelineModification"/>; with discard they are
/// dropped. An operation opened inside another joins the outer one.
/// </summary>
public sealed class SingleUndoRedoOperation : IDisposable
{
    [ThreadStatic]
    private static SingleUndoRedoOperation? current;

    private readonly bool discard;
    private readonly bool outermost;
    private readonly List<(TimelineUndoRedo Stack, TimelineModification Modification)> modifications = new();

    public SingleUndoRedoOperation(bool discard)
    {
        this.discard = discard;
        outermost = current == null;
        if (outermost)
        {
            current = this;
        }
    }

    internal static SingleUndoRedoOperation? Current => current;

    internal void Add(TimelineUndoRedo stack, TimelineModification modification) => modifications.Add((stack, modification));

    public void Dispose()
    {
        if (!outermost || current != this)
        {
            return;
        }

        current = null;
        if (discard)
        {
            return;
        }

        foreach (var group in modifications.GroupBy(entry => entry.Stack))
        {
            var aggregate = new AggregateTimelineModification();
            foreach (var entry in group)
            {
                aggregate.Add(entry.Modification);
            }

            group.Key.PushDirectly(aggregate);
        }
    }
}
