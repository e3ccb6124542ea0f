using System;
using Zaldaren.Capture.InputEvents.Interfaces;
using Zaldaren.History;
using Zaldaren.Runtime.Serialization;

namespace Zaldaren.Capture.InputEvents.Model;

/// <summary>
/// The shortcuts of one typing step, in the order they were typed.
/// </summary>
[Serializable]
public sealed class Shortcuts : HistoryCollectionBase<IShortcut>, IShortcuts
{
    public Shortcuts()
    {
    }

    public Shortcuts(Shortcuts other, CopyOptions copyOptions)
        : base(other, copyOptions)
    {
    }
}
