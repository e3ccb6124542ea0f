using System;
namespace Zaldaren.Design;

/// <summary>
/// Defines the state of the project.
/// </summary>
[Flags]
public enum ProjectState
{
    /// <summary>
    /// Flags, so values combine, for example Loading | AutoRecovered = 17.
    /// </summary>
    None = 0,
    Loading = 1,
    Saving = 2,
    New = 4,
    Ready = 8,
    AutoRecovered = 16,
    BackupRecovered = 32,
    Repaired = 64,
}
