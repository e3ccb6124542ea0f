using System;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using System.Threading.Tasks;
using Zaldaren.Translation;

namespace Zaldaren.Undo;

/// <summary>
///     Represents a group of UndoRedoActions that will be performed together when called by the UndoManager
///     IUndoGroup represents a group of actions. This is so that users can do a bunch of actions, but then undo only the
///     most recent action.
/// </summary>
public interface IUndoGroup : IDisposable
{
    Guid Guid { get; }

    // This allows an undo group be tied to external state/objects.
    // This allows us to cancel editing of that external state when an undo occurs
    Guid AddToken(object token);
    /// <summary>
    /// The key is the Guid returned by AddToken. T must be a reference type.
    /// </summary>
    T GetToken<T>(Guid key) where T : class;
    /// <summary>
    /// One overload looks up by the key AddToken returned, the other by the token object itself.
    /// </summary>
    bool HasToken(Guid key);
    bool HasToken(object token);

    /// <summary>
    ///     Whether this group is empty and should therefore be immediately discarded on commit.
    /// </summary>
    bool IsEmpty { get; }

    void SetActionName(string actionName);

    IUndoRedoAction Add<T>(ISerializable serializableObject, Action<T> action, T value);
    void Discard();
    void Rollback();
    void Commit();
    void Add(object obj);
}

public interface IUndoGroupContext
{
    ILanguage Language { get; }

    void Restore();
}

/// <summary>
///     Allows objects to be added to the undo stack
/// </summary>
public interface IUndoManager : IDisposable, IUndoManagerActivity
{
    bool IsUndoRegistrationEnabled { get; }

    bool IsUndoingOrRedoing { get; }

    bool IsGrouping { get; }

    IUndoGroupContext NextUndoContext { get; }
    IUndoGroupContext NextRedoContext { get; }

    /// <summary>
    ///     Starts the creation of a undo group.
    /// </summary>
    /// <param name="actionName">Name of the action. If null the calling method name is used automagically (of course)</param>
    /// <param name="undoAction"></param>
    /// <returns></returns>
    IUndoGroup BeginUndoGrouping([CallerMemberName] string? actionName = null, Action? undoAction = null);

    /// <summary>
    /// The compiler fills actionName with the calling member's name only when the argument is
    /// omitted. An explicit null stays null.
    /// </summary>
    Task<IUndoGroup> BeginUndoGroupingOnMainAsync([CallerMemberName] string? actionName = null, Action? undoAction = null);

    /// <summary>
    ///     Starts the creation of a undo group, and if appendToUndoGroup is non-null,
    ///     it makes that group the current group.
    ///     The append to group is split, just as though you had called the EndUndoGrouping method
    /// </summary>
    /// <param name="appendToUndoGroup">The Undo Group to append to</param>
    /// <param name="actionName">Name of the action. If null the calling method name is used automagically (of course)</param>
    /// <param name="undoAction"></param>
    /// <returns></returns>
    IUndoGroup BeginOrAppendToUndoGrouping(IUndoGroup? appendToUndoGroup, [CallerMemberName] string? actionName = null, Action? undoAction = null);

    /// <summary>
    /// Returns a disposable scope rather than the group. The group comes back through the ref
    /// parameter, which may be null on entry.
    /// </summary>
    IDisposable BeginUndoGrouping(ref IUndoGroup? undoGroup, [CallerMemberName] string? actionName = null,
        Action? undoAction = null);

    /// <summary>
    /// Both lookups return a nullable group, so callers must handle the case where nothing matches.
    /// </summary>
    IUndoGroup? FindUndoGroup(Guid guid);

    IUndoGroup? FindUndoGroupWithToken(object token);

    bool MostRecentUndoGroupMatches(Guid guid);

    bool MostRecentRedoGroupMatches(Guid guid);

    IDisposable DisableUndoRegistration();
    void EnableUndoRegistration();

    /// <summary>
    ///     When the group is Top Level, it is the one on the current UndoGroupInternal on the stack.
    /// </summary>
    void RemoveTopLevelUndoGroup();

    /// <summary>
    ///     When the group is Top Level, it is the one on the current UndoGroupInternal on the stack.
    /// </summary>
    void CommitTopLevelUndoGroup();

    void Clear();

    // Simplest way to add an undo action.
    void RegisterUndo<T>(ISerializable serializableObject, Action<T> action, T value,
        [CallerMemberName] string? actionName = null);
}

/// <summary>
/// IUndoManager extends this interface, so anything that takes IUndoManagerActivity also accepts a
/// full undo manager.
/// </summary>
public interface IUndoManagerActivity
{
    /// <summary>
    ///     Undoes the most recent action.
    /// </summary>
    void Undo();

    /// <summary>
    /// UndoActionName and RedoActionName are nullable, so callers need a fallback label when they
    /// are null.
    /// </summary>
    bool CanUndo { get; }
    string? UndoActionName { get; }

    /// <summary>
    ///     Redoes the most recently undone action.
    /// </summary>
    void Redo();

    bool CanRedo { get; }
    string? RedoActionName { get; }
}

public interface IUndoManagerProvider
{
    IUndoManager UndoManager { get; }
}

public interface IUndoRedoObject
{
    string? UndoActionName { get; }
    bool CanRegisterUndo { get; }
}
