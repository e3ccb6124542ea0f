using System;
using System.Diagnostics;
using System.IO;

namespace Zaldaren.Doubles.Diagnostics;

public interface IProcess : IDisposable
{
    int Id { get; }

    string ProcessName { get; }

    ProcessModule MainModule { get; }

    bool HasExited { get; }

    int ExitCode { get; }

    StreamReader StandardOutput { get; }

    bool Start();

    void Kill();

    void WaitForExit();
}
