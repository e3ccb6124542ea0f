using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using System.Threading.Tasks;
using Zaldaren.Model;
using Zaldaren.Undo;

namespace Zaldaren.History;

/// <summary>
/// The undo manager of an open document. A group records the participants (IHistoryData) that
/// are added to it as snapshots taken before the change, and the undo actions registered with it;
/// undoing a group snapshots the participants again and restores the earlier snapshots, and what
/// is registered while undoing goes to the redo group (and the other way round).
/// </summary>
public sealed class UndoManager : IHistory
{
    private readonly Stack undoStack = new Stack();
    private readonly Stack redoStack = new Stack();
    private readonly Func<IUndoGroupContext> contextFactory;
    private HistoryAction openAction;
    private int openDepth;
    private HistoryAction recording;
    private HistoryActionType performing;
    private int disabledCount;

    /// <param name="contextFactory">Captures the document's view state when a group opens; may be null.</param>
    public UndoManager(Func<IUndoGroupContext> contextFactory = null)
    {
        this.contextFactory = contextFactory;
    }

    public bool IsUndoRegistrationEnabled => disabledCount == 0;

    public bool IsUndoingOrRedoing => performing != HistoryActionType.None;

    public bool IsGrouping => openAction != null;

    public int UndoCount => undoStack.Count;

    public int RedoCount => redoStack.Count;

    public bool CanUndo => undoStack.Count > 0 && !IsUndoingOrRedoing;

    public bool CanRedo => redoStack.Count > 0 && !IsUndoingOrRedoing;

    public string UndoActionName => (undoStack.Count > 0 ? (HistoryAction)undoStack.Peek() : null)?.Name;

    public string RedoActionName => (redoStack.Count > 0 ? (HistoryAction)redoStack.Peek() : null)?.Name;

    public IUndoGroupContext NextUndoContext => (undoStack.Count > 0 ? (HistoryAction)undoStack.Peek() : null)?.UndoContext;

    public IUndoGroupContext NextRedoContext => (redoStack.Count > 0 ? (HistoryAction)redoStack.Peek() : null)?.RedoContext;

    public HistoryUndoEnumerator GetUndoEnumerator() => new HistoryUndoEnumerator(undoStack);

    public HistoryUndoEnumerator GetRedoEnumerator() => new HistoryUndoEnumerator(redoStack);

    public IUndoGroup BeginUndoGrouping([CallerMemberName] string actionName = null, Action undoAction = null)
    {
        bool nested = openAction != null;
        if (!nested)
        {
            ApplicationDispatcher.Messages.Dispatch(new BeforeOpenUndoGroup(this));
            openAction = new HistoryAction(this, actionName) { UndoContext = contextFactory?.Invoke() };
        }
        openDepth++;
        var transaction = new HistoryTransaction(this, openAction, nested);
        if (undoAction != null)
        {
            openAction.AddItem(new DelegateItem<object>(null, _ => undoAction(), null));
        }
        return transaction;
    }

    public Task<IUndoGroup> BeginUndoGroupingOnMainAsync([CallerMemberName] string actionName = null, Action undoAction = null)
    {
        return Task.FromResult(BeginUndoGrouping(actionName, undoAction));
    }

    /// <summary>
    /// A group that is still the most recent undo step is opened again, so the coming changes
    /// join it; otherwise a new group starts.
    /// </summary>
    public IUndoGroup BeginOrAppendToUndoGrouping(IUndoGroup appendToUndoGroup, [CallerMemberName] string actionName = null, Action undoAction = null)
    {
        if (appendToUndoGroup != null && openAction == null && undoStack.Count > 0
            && ((HistoryAction)undoStack.Peek()).Guid == appendToUndoGroup.Guid)
        {
            openAction = (HistoryAction)undoStack.Pop();
            openAction.Closed = false;
            openDepth = 1;
            return new HistoryTransaction(this, openAction, false);
        }
        return BeginUndoGrouping(actionName, undoAction);
    }

    public IDisposable BeginUndoGrouping(ref IUndoGroup undoGroup, [CallerMemberName] string actionName = null, Action undoAction = null)
    {
        undoGroup = BeginOrAppendToUndoGrouping(undoGroup, actionName, undoAction);
        return undoGroup;
    }

    public IUndoGroup FindUndoGroup(Guid guid)
    {
        if (openAction?.Guid == guid) return openAction;
        return undoStack.Cast<HistoryAction>().FirstOrDefault(a => a.Guid == guid);
    }

    public IUndoGroup FindUndoGroupWithToken(object token)
    {
        if (openAction != null && openAction.HasToken(token)) return openAction;
        return undoStack.Cast<HistoryAction>().FirstOrDefault(a => a.HasToken(token));
    }

    public bool MostRecentUndoGroupMatches(Guid guid) => undoStack.Count > 0 && ((HistoryAction)undoStack.Peek()).Guid == guid;

    public bool MostRecentRedoGroupMatches(Guid guid) => redoStack.Count > 0 && ((HistoryAction)redoStack.Peek()).Guid == guid;

    public IDisposable DisableUndoRegistration()
    {
        disabledCount++;
        if (disabledCount == 1) ApplicationDispatcher.Messages.Dispatch(new IsUndoRegistrationEnabledChanged(this));
        return new Enabler(this);
    }

    public void EnableUndoRegistration()
    {
        if (disabledCount == 0) return;
        disabledCount--;
        if (disabledCount == 0) ApplicationDispatcher.Messages.Dispatch(new IsUndoRegistrationEnabledChanged(this));
    }

    public void RemoveTopLevelUndoGroup()
    {
        openAction = null;
        openDepth = 0;
    }

    public void CommitTopLevelUndoGroup()
    {
        if (openAction != null)
        {
            openDepth = 0;
            Close(openAction);
        }
    }

    public void InternalCommit() => CommitTopLevelUndoGroup();

    public object Pop() => undoStack.Count > 0 ? undoStack.Pop() : null;

    public void Clear()
    {
        undoStack.Clear();
        redoStack.Clear();
        openAction = null;
        openDepth = 0;
    }

    public void Add(IHistoryData data, IUndoGroupContext context = null)
    {
        if (openAction != null || recording != null)
        {
            Record(data);
            return;
        }
        using (var group = BeginUndoGrouping(null))
        {
            if (context != null) ((HistoryAction)((HistoryTransaction)group).Action).UndoContext = context;
            group.Add(data);
        }
    }

    public void RegisterUndo<T>(ISerializable serializableObject, Action<T> action, T value, [CallerMemberName] string actionName = null)
    {
        if (!IsUndoRegistrationEnabled) return;
        var target = recording ?? openAction;
        if (target != null)
        {
            target.AddItem(new DelegateItem<T>(serializableObject, action, value));
            return;
        }
        using (var group = BeginUndoGrouping(actionName))
        {
            group.Add(serializableObject, action, value);
        }
    }

    public void Undo()
    {
        if (!CanUndo) return;
        CommitTopLevelUndoGroup();
        var group = (HistoryAction)undoStack.Peek();
        ApplicationDispatcher.Messages.Dispatch(new BeforeUndo(this, group));
        Perform((HistoryAction)undoStack.Pop(), HistoryActionType.Undo);
        ApplicationDispatcher.Messages.Dispatch(new AfterUndo(this, group));
    }

    public void Redo()
    {
        if (!CanRedo) return;
        CommitTopLevelUndoGroup();
        var group = (HistoryAction)redoStack.Peek();
        ApplicationDispatcher.Messages.Dispatch(new BeforeRedo(this, group));
        Perform((HistoryAction)redoStack.Pop(), HistoryActionType.Redo);
        ApplicationDispatcher.Messages.Dispatch(new AfterRedo(this, group));
    }

    public void Dispose() => Clear();

    /// <summary>
    /// Undoes an action; what it does is recorded as the opposite action, which goes on the
    /// other stack.
    /// </summary>
    private void Perform(HistoryAction action, HistoryActionType type)
    {
        var opposite = new HistoryAction(this, action.Name)
        {
            UndoContext = type == HistoryActionType.Undo ? action.UndoContext : contextFactory?.Invoke(),
            RedoContext = type == HistoryActionType.Undo ? contextFactory?.Invoke() : action.RedoContext,
            Closed = true
        };
        performing = type;
        recording = opposite;
        try
        {
            action.Undo();
        }
        finally
        {
            recording = null;
            performing = HistoryActionType.None;
        }
        (type == HistoryActionType.Undo ? redoStack : undoStack).Push(opposite);
        // The editor goes back to where it stood: before the change on undo, after it on redo.
        (type == HistoryActionType.Undo ? action.UndoContext : action.RedoContext)?.Restore();
    }

    /// <summary>
    /// Tracks a participant in the recording or open group; while registration is disabled
    /// nothing is tracked.
    /// </summary>
    internal IHistoryItem Record(object obj)
    {
        if (!IsUndoRegistrationEnabled) return null;
        var target = recording ?? openAction;
        var data = obj as IHistoryData ?? (obj as IHistoryDataWrapper)?.HistoryData;
        return data == null || target == null ? null : target.Track(data);
    }

    internal void Close(HistoryAction action)
    {
        if (!ReferenceEquals(action, openAction) || action.Closed) return;
        openAction = null;
        action.Closed = true;
        if (!action.IsEmpty)
        {
            undoStack.Push(action);
            redoStack.Clear();
        }
        ApplicationDispatcher.Messages.Dispatch(new AfterCloseUndoGroup(this));
    }

    internal void Leave(HistoryAction action)
    {
        if (!ReferenceEquals(action, openAction)) return;
        if (--openDepth <= 0)
        {
            openDepth = 0;
            Close(action);
        }
    }

    private sealed class Enabler : IDisposable
    {
        private UndoManager manager;

        public Enabler(UndoManager manager) => this.manager = manager;

        public void Dispose()
        {
            manager?.EnableUndoRegistration();
            manager = null;
        }
    }

    /// <summary>A participant with its snapshot from before the change.</summary>
    private sealed class SnapshotItem : IHistoryItem
    {
        private readonly IHistoryState state;
        private readonly UndoManager manager;

        public SnapshotItem(UndoManager manager, IHistoryData data)
        {
            this.manager = manager;
            Data = data;
            state = data.Save();
        }

        public IHistoryData Data { get; }

        public void Undo()
        {
            manager.Record(Data);
            state.Restore();
        }

        public void Redo() => Undo();
    }

    /// <summary>An undo action registered with its value; undoing it calls the action.</summary>
    private sealed class DelegateItem<T> : IHistoryItem, IUndoRedoAction
    {
        private readonly Action<T> action;
        private readonly T value;

        public DelegateItem(ISerializable target, Action<T> action, T value)
        {
            Data = target as IHistoryData;
            this.action = action;
            this.value = value;
        }

        public IHistoryData Data { get; }

        public void Undo() => action(value);

        public void Redo() => Undo();
    }

    /// <summary>One undo step: its tracked participants and registered actions.</summary>
    internal sealed class HistoryAction : IHistoryAction
    {
        private readonly UndoManager manager;
        private readonly Dictionary<Guid, object> tokens = new Dictionary<Guid, object>();

        public HistoryAction(UndoManager manager, string name)
        {
            this.manager = manager;
            Name = name;
        }

        public Guid Guid { get; } = Guid.NewGuid();

        public string Name { get; set; }

        public List<IHistoryItem> Items { get; } = new List<IHistoryItem>();

        public IUndoGroupContext UndoContext { get; set; }

        public IUndoGroupContext RedoContext { get; set; }

        public bool Closed { get; set; }

        public bool IsEmpty => Items.Count == 0;

        public void AddItem(IHistoryItem item) => Items.Add(item);

        public IHistoryItem Track(IHistoryData data)
        {
            var known = Items.OfType<SnapshotItem>().FirstOrDefault(i => ReferenceEquals(i.Data, data));
            if (known != null) return known;
            var item = new SnapshotItem(manager, data);
            Items.Add(item);
            return item;
        }

        public void Undo()
        {
            for (int i = Items.Count - 1; i >= 0; i--)
            {
                Items[i].Undo();
            }
        }

        public void Redo() => Undo();

        public Guid AddToken(object token)
        {
            var key = Guid.NewGuid();
            tokens[key] = token;
            return key;
        }

        public T GetToken<T>(Guid key) where T : class => tokens.TryGetValue(key, out var token) ? token as T : null;

        public bool HasToken(Guid key) => tokens.ContainsKey(key);

        public bool HasToken(object token) => tokens.Values.Contains(token);

        public void SetActionName(string actionName) => Name = actionName;

        public IUndoRedoAction Add<T>(ISerializable serializableObject, Action<T> action, T value)
        {
            if (!manager.IsUndoRegistrationEnabled) return null;
            var item = new DelegateItem<T>(serializableObject, action, value);
            Items.Add(item);
            return item;
        }

        public void Add(object obj) => manager.Record(obj);

        public void Discard() => manager.RemoveTopLevelUndoGroup();

        public void Rollback()
        {
            manager.RemoveTopLevelUndoGroup();
            using (manager.DisableUndoRegistration())
            {
                Undo();
            }
        }

        public void Commit() => manager.Close(this);

        public void Dispose() => manager.Close(this);
    }

    /// <summary>
    /// The handle that BeginUndoGrouping returns: the outermost one closes the step, inner ones
    /// only leave it.
    /// </summary>
    private sealed class HistoryTransaction : IHistoryTransaction
    {
        private readonly UndoManager manager;
        private readonly bool nested;
        private readonly int start;
        private bool done;

        public HistoryTransaction(UndoManager manager, HistoryAction action, bool nested)
        {
            this.manager = manager;
            this.nested = nested;
            Action = action;
            start = action.Items.Count;
        }

        public IHistory History => manager;

        public IHistoryAction Action { get; }

        private HistoryAction Step => (HistoryAction)Action;

        public Guid Guid => Action.Guid;

        public bool IsEmpty => Action.IsEmpty;

        public Guid AddToken(object token) => Action.AddToken(token);

        public T GetToken<T>(Guid key) where T : class => Action.GetToken<T>(key);

        public bool HasToken(Guid key) => Action.HasToken(key);

        public bool HasToken(object token) => Action.HasToken(token);

        public void SetActionName(string actionName)
        {
            if (!nested) Action.SetActionName(actionName);
        }

        public IUndoRedoAction Add<T>(ISerializable serializableObject, Action<T> action, T value) => Action.Add(serializableObject, action, value);

        public void Add(object obj) => manager.Record(obj);

        public void Suspend() => manager.disabledCount++;

        public void Resume() => manager.EnableUndoRegistration();

        public void Commit(string transactionName)
        {
            SetActionName(transactionName);
            Commit();
        }

        public void Commit()
        {
            if (done) return;
            done = true;
            manager.Leave(Step);
        }

        public void Discard()
        {
            if (done) return;
            done = true;
            if (nested)
            {
                Step.Items.RemoveRange(start, Step.Items.Count - start);
                manager.Leave(Step);
            }
            else
            {
                manager.RemoveTopLevelUndoGroup();
            }
        }

        /// <summary>Puts back what was recorded since this handle began, then drops it.</summary>
        public void Rollback()
        {
            if (done) return;
            var items = Step.Items.Skip(start).ToList();
            using (manager.DisableUndoRegistration())
            {
                for (int i = items.Count - 1; i >= 0; i--)
                {
                    items[i].Undo();
                }
            }
            Discard();
        }

        public void Dispose() => Commit();
    }
}
