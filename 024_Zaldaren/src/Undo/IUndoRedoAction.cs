namespace Zaldaren.Undo;

/// <summary>
///     One action an undo group holds: the restore of one value, as IUndoGroup.Add registers it.
/// </summary>
public interface IUndoRedoAction
{
}
