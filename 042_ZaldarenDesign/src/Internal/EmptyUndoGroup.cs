namespace Zaldaren.Design.Internal;

using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Zaldaren.Undo;

/// <summary>
/// The undo group of the undo manager used while no project is open: it records no undo steps
/// (Add records nothing and gives no action), but keeps the tokens tied to it, so callers can use
/// it like any group.
/// </summary>
internal sealed class EmptyUndoGroup : IUndoGroup
{
    private readonly Dictionary<Guid, object> tokens = new Dictionary<Guid, object>();

    public Guid Guid { get; } = Guid.NewGuid();

    public bool IsEmpty => true;

    public Guid AddToken(object token)
    {
        var key = Guid.NewGuid();
        tokens[key] = token;
        return key;
    }

    public T GetToken<T>(Guid key) where T : class => tokens.TryGetValue(key, out var token) ? token as T : null;

    public bool HasToken(Guid key) => tokens.ContainsKey(key);

    public bool HasToken(object token) => tokens.ContainsValue(token);

    public void SetActionName(string actionName)
    {
    }

    public IUndoRedoAction Add<T>(ISerializable serializableObject, Action<T> action, T value) => null;

    public void Add(object obj)
    {
    }

    public void Discard() => tokens.Clear();

    public void Rollback() => tokens.Clear();

    public void Commit()
    {
    }

    public void Dispose()
    {
    }
}
