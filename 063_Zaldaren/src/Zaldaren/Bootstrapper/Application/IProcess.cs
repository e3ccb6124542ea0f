using System;

namespace Zaldaren.Bootstrapper.Application;

/// <summary>
/// Disposable wrapper around a process, so every instance returned by IProcessFactory must be
/// disposed.
/// </summary>
internal interface IProcess : IDisposable
{
    int Id { get; }

    string ProcessName { get; }

    int ExitCode { get; }

    bool HasExited { get; }

    bool EnableRaisingEvents { get; set; }

    bool CloseMainWindow();

    void Kill();

    void WaitForExit();

    bool WaitForExit(int milliseconds);
}
