/*
 * Supplies the undo manager of the current project file, or a shared do-nothing manager when there
 * is no current file or it has none. Callers can therefore query and group undo actions without
 * null checks.
 */
namespace Zaldaren.Design.Internal;

using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using System.Threading.Tasks;
using Zaldaren.Undo;

internal class UndoManagerProvider : IUndoManagerProvider
{
    public IUndoManager UndoManager => ProjectFile.Current?.UndoManager ?? EmptyUndoManager.Empty;

    /// <summary>
    /// A null-object undo manager that reports nothing to undo or redo, registers nothing, and
    /// hands back empty groups or null for lookups.
    /// </summary>
    private sealed class EmptyUndoManager : IUndoManager
    {
        public static readonly IUndoManager Empty = new EmptyUndoManager();

        /// <summary>
        /// Undo and Redo throw instead of doing nothing, so callers must check CanUndo and CanRedo
        /// first; both are always false here.
        /// </summary>
        public void Undo()
        {
            throw new NotImplementedException();
        }

        public bool CanUndo => false;

        public string UndoActionName => string.Empty;

        public void Redo()
        {
            throw new NotImplementedException();
        }

        public bool CanRedo => false;

        public string RedoActionName => string.Empty;

        public IUndoGroupContext NextUndoContext => null;

        public IUndoGroupContext NextRedoContext => null;

        /// <summary>
        /// Dispose does nothing, so the shared Empty instance stays usable after any caller
        /// disposes it.
        /// </summary>
        public void Dispose()
        {
        }

        public bool IsUndoRegistrationEnabled => false;

        public bool IsUndoingOrRedoing => false;

        public bool IsGrouping => false;

        /// <summary>
        /// A new empty list is built on each access, so two reads do not return the same instance.
        /// </summary>
        public IReadOnlyList<IUndoGroup> UndoGroups => new List<IUndoGroup>();

        public IReadOnlyList<IUndoGroup> RedoGroups => new List<IUndoGroup>();

        public IUndoGroup BeginUndoGrouping(string actionName = null, Action undoAction = null)
        {
            return new EmptyUndoGroup();
        }

        public Task<IUndoGroup> BeginUndoGroupingOnMainAsync(string actionName = null, Action undoAction = null)
        {
            return Task.FromResult(this.BeginUndoGrouping(actionName, undoAction));
        }

        public IUndoGroup BeginOrAppendToUndoGrouping(IUndoGroup appendToUndoGroup, string actionName = null,
            Action undoAction = null)
        {
            return new EmptyUndoGroup();
        }

        public IDisposable BeginUndoGrouping(ref IUndoGroup undoGroup, [CallerMemberName] string actionName = null, Action undoAction = null)
        {
            return new EmptyUndoGroup();
        }

        public IUndoGroup FindUndoGroup(Guid guid)
        {
            return null;
        }

        public IUndoGroup FindUndoGroupWithToken(object token)
        {
            return null;
        }

        public bool MostRecentUndoGroupMatches(Guid guid)
        {
            return false;
        }

        public bool MostRecentRedoGroupMatches(Guid guid)
        {
            return false;
        }

        /// <summary>
        /// Returns null. A C# using statement skips disposal when the resource is null.
        /// </summary>
        public IDisposable DisableUndoRegistration()
        {
            return null;
        }

        public void EnableUndoRegistration()
        {
        }

        public void RemoveTopLevelUndoGroup()
        {
        }

        public void CommitTopLevelUndoGroup()
        {
        }

        public void Clear()
        {
        }

        /// <summary>
        /// The action and value are discarded, so nothing registered here can be undone.
        /// </summary>
        public void RegisterUndo<T>(ISerializable serializableObject, Action<T> action, T value, string actionName = null)
        {
        }
    }
}
