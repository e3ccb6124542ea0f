using Zaldaren.Model;
using Zaldaren.Undo;

namespace Zaldaren.Design.Commands;

/// <summary>
/// The base of the commands that re-time the current slide's timeline: the derived command
/// changes the slide's timing in one undo step named by its TransactionName.
/// </summary>
public abstract class ReTimeTimelineBaseCommand : BaseCommand
{
    protected ReTimeTimelineBaseCommand()
    {
        Events = ProjectEvent.CurrentSlideChanged | ProjectEvent.HistoryChanged;
    }

    protected abstract string TransactionName { get; }

    /// <summary>
    /// Changes the slide's timing; each object changed is added to the undo group first.
    /// </summary>
    protected abstract void ReTimeSlide(ISlideBase slide, IUndoGroup undoGroup);

    protected override void OnExecute(params object[] values)
    {
        ISlideBase slide = ProjectProvider.CurrentSlideBase;
        if (slide == null)
        {
            return;
        }

        using (IUndoGroup undoGroup = UndoManager.BeginUndoGrouping(TransactionName))
        {
            // The slide's own duration is part of the step.
            undoGroup.Add(slide as IHistoryData);
            ReTimeSlide(slide, undoGroup);
        }
    }
}
