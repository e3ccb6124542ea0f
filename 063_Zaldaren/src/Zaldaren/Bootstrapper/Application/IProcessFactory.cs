using System.Collections.Generic;

namespace Zaldaren.Bootstrapper.Application;

internal interface IProcessFactory
{
    void StartNew(string filePath, string arguments);

    /// <summary>
    /// Starts the process without elevation, unlike StartNew.
    /// </summary>
    void StartNewNonElevated(string filePath, string arguments);

    IProcess GetCurrentProcess();

    IEnumerable<IProcess> GetProcessesByName(string name);
}
