using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Zaldaren.Model;

namespace Zaldaren.History;

/// <summary>
/// A snapshot of an undo participant: its serialization data, taken in memory, plus the
/// snapshots of the parts that go back with it.
/// </summary>
public sealed class HistoryState : IHistoryState
{
    private SerializationInfo info;

    private HistoryState(IHistoryData data)
    {
        Data = data ?? throw new ArgumentNullException(nameof(data));
    }

    /// <summary>
    /// With saveBeforeValue the data is read now, before the coming change; otherwise on first
    /// use of Info. overrideProhibition is the callers' request to snapshot even data that would
    /// not be recorded; nothing here prohibits a snapshot, so every state is taken.
    /// </summary>
    public static HistoryState FromISerializable(IHistoryData data, bool saveBeforeValue = false, bool overrideProhibition = false)
    {
        var state = new HistoryState(data);
        if (saveBeforeValue)
        {
            state.info = Capture(data);
        }
        return state;
    }

    /// <summary>
    /// A state whose data is read on first use of Info, so the caller can add its own values to it.
    /// </summary>
    public static HistoryState FromIHistoryData(IHistoryData data) => new HistoryState(data);

    private static SerializationInfo Capture(IHistoryData data)
    {
        var result = new SerializationInfo(data.GetType(), new FormatterConverter());
        data.GetObjectData(result, new StreamingContext(StreamingContextStates.Other));
        return result;
    }

    public IHistoryData Data { get; }

    public SerializationInfo Info => info ??= Capture(Data);

    public IList<IHistoryState> ChildStates { get; } = new List<IHistoryState>();

    /// <summary>
    /// A snapshot of the same participants as they are now (the way back for redo).
    /// </summary>
    public IHistoryState Save()
    {
        var state = FromISerializable(Data, true);
        foreach (var child in ChildStates)
        {
            state.ChildStates.Add(child.Save());
        }
        return state;
    }

    /// <summary>
    /// Puts the participants back: this one first, then its parts; reversed, the parts go first
    /// and in reverse order.
    /// </summary>
    public void Restore(bool reverse = false)
    {
        if (!reverse)
        {
            Data.Restore(this);
        }

        foreach (var child in reverse ? ChildStates.Reverse() : ChildStates)
        {
            child.Restore(reverse);
        }

        if (reverse)
        {
            Data.Restore(this);
        }
    }

    public void Dispose()
    {
        foreach (var child in ChildStates)
        {
            child.Dispose();
        }
        ChildStates.Clear();
        info = null;
    }
}
