namespace Zaldaren.ThreeSixty.InstallerService.Internal;

using System.Threading;

/// <summary>
/// Defines the local system.
/// </summary>
internal interface ILocalSystem
{
    /// <summary>
    /// Determines whether the local system is system.
    /// </summary>
    /// <returns><see langword="true"/> if the local system is system; otherwise, <see langword="false"/>.</returns>
    bool IsSystem();

    /// <summary>
    /// Tries to create a process as the user.
    /// </summary>
    /// <param name="commandLine">The command line.</param>
    /// <param name="desktopSessionId">The desktop session id.</param>
    /// <param name="processWaitHandle">The process wait handle.</param>
    /// <returns><see langword="true"/> if the process has been created; otherwise, <see langword="false"/>.</returns>
    bool TryCreateProcessAsUser(string commandLine, uint desktopSessionId, out WaitHandle processWaitHandle);

    /// <summary>
    /// Gets the exit code process.
    /// </summary>
    /// <param name="processWaitHandle">The process wait handle.</param>
    /// <param name="bootstrapperProcessExitCode">The exit code.</param>
    /// <returns><see langword="true"/>if the operation has completed; otherwise, <see langword="false"/>.</returns>
    bool GetExitCodeProcess(WaitHandle processWaitHandle, out uint bootstrapperProcessExitCode);
}
