using System;

namespace Zaldaren.Win32.Versions;

/// <summary>
/// The version number of a Windows release, on its WindowsVersion member.
/// </summary>
[AttributeUsage(AttributeTargets.Field)]
public sealed class VersionAttribute : Attribute
{
    public VersionAttribute(string version)
    {
        Version = new Version(version);
    }

    public Version Version { get; }
}
