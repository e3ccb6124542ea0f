namespace Zaldaren.Undo
{
    /// <summary>
    /// Sent through the application dispatcher when an undo manager opens a top-level group, before
    /// anything is recorded in it.
    /// </summary>
    public sealed class BeforeOpenUndoGroup
    {
        public BeforeOpenUndoGroup(object undoManager) => UndoManager = undoManager;

        public object UndoManager { get; }
    }

    /// <summary>Sent when an undo manager has closed its top-level group.</summary>
    public sealed class AfterCloseUndoGroup
    {
        public AfterCloseUndoGroup(object undoManager) => UndoManager = undoManager;

        public object UndoManager { get; }
    }

    /// <summary>Sent when an undo manager is about to undo a group.</summary>
    public sealed class BeforeUndo : UndoManagerMessage
    {
        public BeforeUndo(object undoManager, IUndoGroup undoGroup = null) : base(undoManager, undoGroup)
        {
        }
    }

    /// <summary>Sent when an undo manager is about to redo a group.</summary>
    public sealed class BeforeRedo : UndoManagerMessage
    {
        public BeforeRedo(object undoManager, IUndoGroup undoGroup = null) : base(undoManager, undoGroup)
        {
        }
    }

    /// <summary>Sent when an undo manager has undone a group.</summary>
    public sealed class AfterUndo : UndoManagerMessage
    {
        public AfterUndo(object undoManager, IUndoGroup undoGroup = null) : base(undoManager, undoGroup)
        {
        }
    }

    /// <summary>Sent when an undo manager has redone a group.</summary>
    public sealed class AfterRedo : UndoManagerMessage
    {
        public AfterRedo(object undoManager, IUndoGroup undoGroup = null) : base(undoManager, undoGroup)
        {
        }
    }

    /// <summary>
    /// Sent when an undo manager's registration is switched off (the first disable) or back on (the
    /// last enable).
    /// </summary>
    public sealed class IsUndoRegistrationEnabledChanged
    {
        public IsUndoRegistrationEnabledChanged(object undoManager) => UndoManager = undoManager;

        public object UndoManager { get; }
    }
}
