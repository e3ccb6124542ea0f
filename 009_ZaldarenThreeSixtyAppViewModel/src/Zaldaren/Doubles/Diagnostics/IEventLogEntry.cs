namespace Zaldaren.Doubles.Diagnostics;

/// <summary>
/// An entry of a Windows event log.
/// </summary>
public interface IEventLogEntry
{
    long InstanceId { get; }

    string Message { get; }
}
