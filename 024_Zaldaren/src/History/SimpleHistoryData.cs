using System;
using System.Runtime.Serialization;
using Zaldaren.Model;

namespace Zaldaren.History;

/// <summary>
/// Hands an undo participant to an undo group: saving and restoring go to the participant itself.
/// </summary>
[Serializable]
public sealed class SimpleHistoryData : IHistoryData, IHistoryDataWrapper
{
    public SimpleHistoryData(IHistoryData historyData)
    {
        HistoryData = historyData ?? throw new ArgumentNullException(nameof(historyData));
    }

    public IHistoryData HistoryData { get; }

    public IHistoryState Save() => HistoryData.Save();

    public void Restore(IHistoryState state) => HistoryData.Restore(state);

    public void GetObjectData(SerializationInfo info, StreamingContext context) => HistoryData.GetObjectData(info, context);
}
