/*
 * A disposable saved state linked to its IHistoryData and SerializationInfo, with a list of child
 * states. Restore takes an optional reverse flag that is false by default.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Zaldaren.Model;

public interface IHistoryState : IDisposable
{
    IHistoryData Data { get; }

    SerializationInfo Info { get; }

    IHistoryState Save();

    void Restore(bool reverse = false);

    IList<IHistoryState> ChildStates { get; }
}
