/*
 * Declares pending key/value changes with a HasChanges flag; Snapshot, Update and StartPersistence
 * each return a read-only dictionary.
 */
using System.Collections.Generic;

namespace Zaldaren.UserSettings;

internal interface IPendingUserChanges<TKey, TValue>
{
    bool HasChanges { get; }

    IReadOnlyDictionary<TKey, TValue> Snapshot();

    IReadOnlyDictionary<TKey, TValue> Update(IEnumerable<KeyValuePair<TKey, TValue>> values);

    IReadOnlyDictionary<TKey, TValue> StartPersistence();

    void FailPersistence();

    void SucceedPersistence();
}
