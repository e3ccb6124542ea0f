/*
 * Mutable record that Program.ParseArgs fills from the command-line flags.
 */
namespace Zaldaren.Watchdog;

internal sealed record WatchdogConfig
{
    public string? PipeName { get; set; }
    public int ParentPid { get; set; }
    public string? LogsDirectory { get; set; }
}
