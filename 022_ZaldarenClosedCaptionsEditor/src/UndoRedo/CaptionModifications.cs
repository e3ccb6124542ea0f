using System.Collections.Generic;
using System.Linq;
using System.Windows.Documents;
using Zaldaren.ClosedCaptions;
using Zaldaren.ClosedCaptionsEditor.ViewModel;

namespace Zaldaren.ClosedCaptionsEditor.UndoRedo;

public sealed class CaptionAddedModification : TimelineModification
{
    private readonly TimelineData timelineData;

    public CaptionAddedModification(TimelineData timelineData, Caption caption)
    {
        this.timelineData = timelineData;
        Caption = caption;
    }

    public override Caption Caption { get; }

    public override void Undo() => timelineData.RemoveCaption(Caption);

    public override void Redo() => timelineData.AddCaption(Caption);
}

public sealed class CaptionRemovedModification : TimelineModification
{
    private readonly TimelineData timelineData;

    public CaptionRemovedModification(TimelineData timelineData, Caption caption)
    {
        this.timelineData = timelineData;
        Caption = caption;
    }

    public override Caption Caption { get; }

    public override void Undo() => timelineData.AddCaption(Caption);

    public override void Redo() => timelineData.RemoveCaption(Caption);
}

/// <summary>
/// A drag: the times before it (a clone taken when it began) and after it.
/// </summary>
public sealed class CaptionPositionChangedModification : TimelineModification
{
    private readonly CaptionCue before;
    private readonly CaptionCue after;

    public CaptionPositionChangedModification(CaptionCue before, Caption caption)
    {
        this.before = before;
        after = CaptionCue.Clone(caption);
        Caption = caption;
    }

    public override Caption Caption { get; }

    public override void Undo() => Caption.UpdateTimestamps(before.StartTime, before.EndTime);

    public override void Redo() => Caption.UpdateTimestamps(after.StartTime, after.EndTime);
}

/// <summary>
/// A text edit: the inlines before it; the text it replaced is taken back when it is undone.
/// </summary>
public sealed class CaptionTextChangedModification : TimelineModification
{
    private List<Inline> other;

    public CaptionTextChangedModification(Caption caption, List<Inline> previous)
    {
        Caption = caption;
        other = previous;
    }

    public override Caption Caption { get; }

    public override void Undo() => Swap();

    public override void Redo() => Swap();

    private void Swap()
    {
        var current = Caption.Document.Paragraph.Inlines.ToList();
        Caption.Set(other);
        other = current;
    }
}

/// <summary>
/// Keeps a run of text changes to one caption as one undo step: a change is pushed only when the
/// last modification on the stack is not this caption's text change.
/// </summary>
internal sealed class TextChangedModificationConsolidator
{
    private readonly TimelineUndoRedo undoStack;
    private CaptionTextChangedModification? lastTextChange;

    public TextChangedModificationConsolidator(TimelineUndoRedo undoStack)
    {
        this.undoStack = undoStack;
    }

    public void TextChanged(Caption caption, List<Inline> previous)
    {
        if (lastTextChange != null && ReferenceEquals(lastTextChange.Caption, caption) && ReferenceEquals(undoStack.LastModification, lastTextChange))
        {
            return;
        }

        lastTextChange = new CaptionTextChangedModification(caption, previous);
        undoStack.Push(lastTextChange);
    }

    /// <summary>
    /// After an undo or redo of a text change the next edit starts a new step; the captions are
    /// then refreshed.
    /// </summary>
    public bool TextChangeUndone(Caption caption)
    {
        lastTextChange = null;
        return true;
    }
}
