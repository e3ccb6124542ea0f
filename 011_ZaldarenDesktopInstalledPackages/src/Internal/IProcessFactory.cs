using System;
using System.Diagnostics;

namespace Zaldaren.Desktop.InstalledPackages.Internal;

/// <summary>
/// Lets process creation be replaced by a fake in tests.
/// </summary>
public interface IProcessFactory
{
    IProcess Create(ProcessStartInfo processStartInfo);
}

/// <summary>
/// Wraps a System.Diagnostics.Process in a more simple interface without the class just due to mocking difficulties with it.
/// </summary>
public interface IProcess : IDisposable
{
    int ExitCode { get; }

    bool Start();

    void WaitForExit();
}
