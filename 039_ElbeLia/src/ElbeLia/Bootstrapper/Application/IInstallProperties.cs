/*
 * Supplies the application name, package file name, process names to check, and processes to
 * launch.
 */
using System.Collections.Generic;

namespace ElbeLia.Bootstrapper.Application;

internal interface IInstallProperties
{
    string ApplicationName { get; }

    string PackageFileName { get; }

    IEnumerable<string> ProcessNames { get; }

    IEnumerable<LaunchProcess> LaunchProcesses { get; }
}
