namespace Zaldaren.Undo
{
    /// <summary>
    /// What the undo and redo messages carry: the undo manager that sends them and the group it undoes
    /// or redoes, so that a view can tell its own groups (by their tokens) from others. Written from
    /// its receivers (the story board, the slide master strip).
    /// </summary>
    public abstract class UndoManagerMessage
    {
        protected UndoManagerMessage(object undoManager, IUndoGroup undoGroup)
        {
            UndoManager = undoManager;
            UndoGroup = undoGroup;
        }

        public object UndoManager { get; }

        /// <summary>The group being undone or redone.</summary>
        public IUndoGroup UndoGroup { get; }
    }
}
