namespace Zaldaren.Diagnostics;

/// <summary>
/// Marks the event-source interfaces that an <see cref="Activities{TEventSource}"/> writes through.
/// </summary>
public interface IEventSource
{
}
