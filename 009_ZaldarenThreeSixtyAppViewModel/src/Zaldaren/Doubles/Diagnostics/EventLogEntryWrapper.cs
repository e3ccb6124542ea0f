using System.Diagnostics;

namespace Zaldaren.Doubles.Diagnostics;

public sealed class EventLogEntryWrapper : IEventLogEntry
{
    private readonly EventLogEntry entry;

    public EventLogEntryWrapper(EventLogEntry entry)
    {
        this.entry = entry;
    }

    public long InstanceId => entry.InstanceId;

    public string Message => entry.Message;
}
