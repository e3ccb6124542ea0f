/*
 * Exposes Environment's 64-bit OS flag and current directory behind an interface, so registry code
 * can be given other values.
 */
using System;

namespace Zaldaren.Bootstrapper.Application
{
    internal interface IEnvironment
    {
        bool Is64BitOperatingSystem { get; }
        string CurrentDirectory { get; }
    }

    internal sealed class EnvironmentWrapper : IEnvironment
    {
        public bool Is64BitOperatingSystem => Environment.Is64BitOperatingSystem;

        public string CurrentDirectory => Environment.CurrentDirectory;
    }
}
