using System;

namespace Zaldaren.Doubles;

/// <summary>
/// IEnvironment over System.Environment.
/// </summary>
public sealed class EnvironmentWrapper : IEnvironment
{
    public bool Is64BitOperatingSystem => Environment.Is64BitOperatingSystem;

    public OperatingSystem OSVersion => Environment.OSVersion;

    public int TickCount => Environment.TickCount;

    public string GetFolderPath(Environment.SpecialFolder folder) => Environment.GetFolderPath(folder);
}
