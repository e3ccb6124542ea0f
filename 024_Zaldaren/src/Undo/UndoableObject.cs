using System;
using Autofac;
using Zaldaren.Configuration;

namespace Zaldaren.Undo;

/// <summary>
/// Base of the editable objects whose changes go to the undo manager of the open document.
/// </summary>
[Serializable]
public abstract class UndoableObject : IUndoRedoObject
{
    /// <summary>
    /// The undo manager of the open document, from the program's container; null when none is registered.
    /// </summary>
    public virtual IUndoManager UndoManager => ContainerFactoryBase.Container?.ResolveOptional<IUndoManagerProvider>()?.UndoManager;

    public virtual string UndoActionName => null;

    private bool canRegisterUndo = true;

    /// <summary>
    /// True unless switched off; an owner switches off the undo registration of the parts it
    /// holds while it is changed as a whole.
    /// </summary>
    public virtual bool CanRegisterUndo
    {
        get => canRegisterUndo;
        set => canRegisterUndo = value;
    }
}
