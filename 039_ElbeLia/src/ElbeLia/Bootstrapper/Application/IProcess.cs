/*
 * Wraps a process: its identity, exit state, closing or killing it, and waiting for exit, disposed
 * when done.
 */
using System;

namespace ElbeLia.Bootstrapper.Application;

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
