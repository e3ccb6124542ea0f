using System;

namespace Zaldaren.Doubles;

/// <summary>
/// The process environment, replaceable in tests.
/// </summary>
public interface IEnvironment
{
    bool Is64BitOperatingSystem { get; }

    OperatingSystem OSVersion { get; }

    int TickCount { get; }

    string GetFolderPath(Environment.SpecialFolder folder);
}
