using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Zaldaren.Utility;

namespace Zaldaren.UserSettings.Internal;

/// <summary>
/// Stores unsaved User values
/// <para>This is intended to be used by both the ViewModel (UI Thread) and the Persistence Thread</para>
/// </summary>
internal sealed class PendingUserChanges : IPendingUserChanges<string, string>
{
    /// <summary>
    /// Values handed to the persistence thread; empty means no save is in progress.
    /// </summary>
    private IDictionary<string, string> _persistingChanges = new Dictionary<string, string>();
    /// <summary>
    /// Values changed since the last StartPersistence; these win over persisting values on merge.
    /// </summary>
    private IDictionary<string, string> _pendingChanges = new Dictionary<string, string>();
    private readonly object _changeLock = new();

    public bool HasChanges
    {
        get
        {
            lock (_changeLock)
            {
                return (_persistingChanges.Count + _pendingChanges.Count) > 0;
            }
        }
    }

    /// <summary>
    /// Returns a snapshot of the latest values. These values may not have been persisted yet.
    /// </summary>
    public IReadOnlyDictionary<string, string> Snapshot()
    {
        lock (_changeLock)
        {
            // Pending values overlay persisting ones, so the newest edit for a key is returned.
            // Copied so callers never see later changes.
            return new ReadOnlyDictionary<string, string>(new Dictionary<string, string>(_persistingChanges.Merge(_pendingChanges)));
        }
    }

    /// <summary>
    /// Use to update pending changes
    /// </summary>
    /// <param name="values">User settings to use to update pending settings storage</param>
    /// <returns>snapshot of the latest values</returns>
    public IReadOnlyDictionary<string, string> Update(IEnumerable<KeyValuePair<string, string>> values)
    {
        lock (_changeLock)
        {
            foreach (var value in values)
            {
                _pendingChanges[value.Key] = value.Value;
            }

            // The lock is already held here; re-entering it on the same thread is allowed.
            return Snapshot();
        }
    }

    /// <summary>
    /// Called when Persistence thread is about to persist.
    /// This moves the pending changes into storage for the setting being persisted.
    /// Ensures that new saves are separated from values being persisted.
    /// Caller is responsible for calling <see cref="SucceedPersistence"/> or <see cref="FailPersistence"/>
    /// </summary>
    /// <returns>Persisting values</returns>
    /// <exception cref="InvalidOperationException">Thrown when another persistence operation is in progress</exception>
    public IReadOnlyDictionary<string, string> StartPersistence()
    {
        lock (_changeLock)
        {
            // An empty pending set leaves persisting empty, so a second start is not rejected
            // after an empty save.
            if (_persistingChanges.Any())
            {
                throw new InvalidOperationException("Can't start persisting while another persistence operation is ongoing");
            }

            // Swapping the dictionary lets new edits land in a fresh set while the saved set stays
            // fixed.
            _persistingChanges = _pendingChanges;
            _pendingChanges = new Dictionary<string, string>();
            return Snapshot();
        }
    }

    /// <summary>
    /// Must be called by the Persistence thread when it changes fail. This will return persisting values to pending changes. 
    /// </summary>
    public void FailPersistence()
    {
        lock (_changeLock)
        {
            // Merge order keeps newer pending edits: persisting {a:1} with pending {a:2} gives
            // {a:2}.
            var pendingWithPersisting = _persistingChanges.Merge(_pendingChanges);

            // Remove this op as successful
            _persistingChanges = new Dictionary<string, string>();

            // Move persisting values back to pending
            _pendingChanges = pendingWithPersisting;
        }
    }

    /// <summary>
    /// Must be called by the Persistence thread when it changes. This will remove the persisted values from the pending changes. 
    /// </summary>
    public void SucceedPersistence()
    {
        // Pending edits made during the save stay pending for the next save.
        lock (_changeLock)
        {
            // Remove persisted values
            _persistingChanges = new Dictionary<string, string>();
        }
    }
}
