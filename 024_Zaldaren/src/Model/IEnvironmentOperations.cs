/*
 * Reports the assembly name, the current user name, and the file and assembly versions as Version
 * objects.
 */
using System;

namespace Zaldaren.Model;

public interface IEnvironmentOperations
{
    string AssemblyName { get; }

    string UserName { get; }

    Version FileVersion { get; }

    Version AssemblyVersion { get; }
}
