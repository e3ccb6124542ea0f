using System.Diagnostics;
using System.IO;

namespace Zaldaren.Doubles.Diagnostics;

public sealed class ProcessWrapper : IProcess
{
    private readonly Process process;

    public ProcessWrapper(Process process)
    {
        this.process = process;
    }

    public int Id => process.Id;

    public string ProcessName => process.ProcessName;

    public ProcessModule MainModule => process.MainModule;

    public bool HasExited => process.HasExited;

    public int ExitCode => process.ExitCode;

    public StreamReader StandardOutput => process.StandardOutput;

    public bool Start() => process.Start();

    public void Kill() => process.Kill();

    public void WaitForExit() => process.WaitForExit();

    public void Dispose() => process.Dispose();
}
