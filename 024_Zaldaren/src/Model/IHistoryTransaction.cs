/*
 * An undo group tied to an IHistory and an IHistoryAction. It can be suspended, resumed and
 * committed under a given name.
 */
using Zaldaren.Undo;
using System;

namespace Zaldaren.Model;

internal interface IHistoryTransaction : IUndoGroup
{
    IHistory History { get; }
    
    IHistoryAction Action { get; }

    void Suspend();
    
    void Resume();
    
    void Commit(string transactionName);
}
