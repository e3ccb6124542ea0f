using System.Collections.Generic;

namespace Zaldaren.Audio.Design;

/// <summary>The audio editor's undo and redo stacks of editor states.</summary>
public sealed class UndoRedoManager
{
    private readonly Stack<UndoRedoItemCollection> undo = new();
    private readonly Stack<UndoRedoItemCollection> redo = new();

    public bool CanUndo => undo.Count > 0;

    public bool CanRedo => redo.Count > 0;

    /// <summary>The edit that an undo takes back (a state kept for redo carries the same edit).</summary>
    public AudioAction UndoAction => CanUndo ? undo.Peek().Action : AudioAction.None;

    public AudioAction RedoAction => CanRedo ? redo.Peek().Action : AudioAction.None;

    public string UndoText => CanUndo ? string.Format(Properties.Resources.UndoFormatString, ActionText(undo.Peek().Action)) : Properties.Resources.CantUndo;

    public string RedoText => CanRedo ? string.Format(Properties.Resources.RedoFormatString, ActionText(redo.Peek().Action)) : Properties.Resources.CantRedo;

    /// <summary>Saves the state before an edit; a new edit clears the redo stack.</summary>
    public void AddUndo(DataBlock root, AudioAction action, MarkerCollection markers, float zoom, int scrollbarvalue, AudioSlidesCollection slides, long selectionstart, long selectionend)
    {
        undo.Push(new UndoRedoItemCollection(root, action, markers, zoom, scrollbarvalue, slides, selectionstart, selectionend));
        redo.Clear();
    }

    /// <summary>Returns the state to go back to, keeping <paramref name="current"/> for redo.</summary>
    public UndoRedoItemCollection Undo(UndoRedoItemCollection current)
    {
        if (!CanUndo)
        {
            return null;
        }
        var state = undo.Pop();
        redo.Push(current);
        return state;
    }

    public UndoRedoItemCollection Redo(UndoRedoItemCollection current)
    {
        if (!CanRedo)
        {
            return null;
        }
        var state = redo.Pop();
        undo.Push(current);
        return state;
    }

    public void Clear()
    {
        undo.Clear();
        redo.Clear();
    }

    private static string ActionText(AudioAction action) => action switch
    {
        AudioAction.ChangeVolume => Properties.Resources.AudioActionChangeVolume,
        AudioAction.Clear => Properties.Resources.AudioActionClear,
        AudioAction.Copy => Properties.Resources.AudioActionCopy,
        AudioAction.Crop => Properties.Resources.AudioActionCrop,
        AudioAction.Cut => Properties.Resources.AudioActionCut,
        AudioAction.Delete => Properties.Resources.AudioActionDelete,
        AudioAction.Import => Properties.Resources.AudioActionImport,
        AudioAction.Loading => Properties.Resources.AudioActionLoading,
        AudioAction.MultiImport => Properties.Resources.AudioActionMiltiImport,
        AudioAction.MarkerMove => Properties.Resources.AudioActionMoveMarker,
        AudioAction.Normalize => Properties.Resources.AudioActionNormalize,
        AudioAction.Paste => Properties.Resources.AudioActionPaste,
        AudioAction.Recording => Properties.Resources.AudioActionRecording,
        AudioAction.Silence => Properties.Resources.AudioActionSilence,
        _ => string.Empty,
    };
}
