namespace Zaldaren.Model;

/// <summary>
/// An object that records its own undo entry when a change to several objects is grouped into one
/// named undo step.
/// </summary>
public interface IUndoGroupParticipant
{
    void RegisterUndo(string actionName);
}
