namespace Zaldaren;

/// <summary>
/// Process exit codes the programs report.
/// </summary>
public enum ExitCode
{
    /// <summary>Another instance was already running and was only activated.</summary>
    AlreadyRunning = 1,
}
