/*
 * Passes the process Environment's OS bitness and current directory through IEnvironment.
 */
using System;

namespace Zaldaren.CustomActions
{
    public sealed class EnvironmentWrapper : IEnvironment
    {
        public bool Is64BitOperatingSystem => Environment.Is64BitOperatingSystem;

        public string CurrentDirectory => Environment.CurrentDirectory;
    }
}
