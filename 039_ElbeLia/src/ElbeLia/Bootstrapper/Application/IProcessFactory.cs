/*
 * Starts processes, with or without elevation, and returns process wrappers for the current
 * process or by name.
 */
using System.Collections.Generic;

namespace ElbeLia.Bootstrapper.Application;

internal interface IProcessFactory
{
    void StartNew(string filePath, string arguments);

    void StartNewNonElevated(string filePath, string arguments);

    IProcess GetCurrentProcess();

    IEnumerable<IProcess> GetProcessesByName(string name);
}
