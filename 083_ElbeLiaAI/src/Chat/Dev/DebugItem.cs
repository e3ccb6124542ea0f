using System;
using System.Globalization;

namespace ElbeLia.AI.Chat.Dev;

/// <summary>
/// One entry of the developer debug log: when it was made, its kind and its text (the grid columns of
/// <see cref="ChatDebugViewer"/>).
/// </summary>
public sealed class DebugItem
{
    public DebugItem(DebugItemType type, string message)
    {
        Type = type;
        Message = message;
        Time = DateTime.Now;
    }

    public DateTime Time { get; }

    public DebugItemType Type { get; }

    public string Message { get; }

    public string TimeString => Time.ToString("HH:mm:ss.fff", CultureInfo.InvariantCulture);

    public string TypeString => Type.ToString();
}
