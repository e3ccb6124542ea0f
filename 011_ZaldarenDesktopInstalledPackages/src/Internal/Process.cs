/*
 * Wraps System.Diagnostics.Process behind IProcess, and ProcessFactory builds that wrapper around
 * a process that carries the given start info but has not been started. The caller owns the
 * result: it must call Start, then WaitForExit, before reading ExitCode, and must dispose the
 * wrapper afterwards.
 */
using System.Diagnostics;

namespace Zaldaren.Desktop.InstalledPackages.Internal;

internal sealed class Process : IProcess
{
    private readonly System.Diagnostics.Process process;

    public int ExitCode => this.process.ExitCode;

    public Process(System.Diagnostics.Process process)
    {
        this.process = process;
    }

    public void Dispose()
    {
        this.process.Dispose();
    }

    public bool Start()
    {
        return this.process.Start();
    }

    public void WaitForExit()
    {
        this.process.WaitForExit();
    }
}

public sealed class ProcessFactory : IProcessFactory
{
    public IProcess Create(ProcessStartInfo processStartInfo)
    {
        return new Process(new System.Diagnostics.Process
        {
            StartInfo = processStartInfo,
        });
    }
}
