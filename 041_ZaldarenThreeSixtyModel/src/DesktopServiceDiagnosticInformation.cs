/*
 * Carries a process id in a MessagePack object keyed by property names.
 */
using MessagePack;

namespace Zaldaren.ThreeSixty.Model;

[MessagePackObject(true)]
public sealed class DesktopServiceDiagnosticInformation
{
    public int ProcessId { get; }

    public DesktopServiceDiagnosticInformation(int processId)
    {
        ProcessId = processId;
    }
}
