using System;

namespace Zaldaren.Package;

/// <summary>
/// Flags; a write may combine states, for example File | AutoSave == 5.
/// </summary>
[Flags]
public enum ModelWriterContextState
{
    /// <summary>
    /// None (0) means no output kind is set.
    /// </summary>
    None = 0,
    File = 1,
    Theme = 2,
    AutoSave = 4,
    Clipboard = 8,

    /// <summary>
    /// A restore that reads only the references of its objects (their guids and links), not
    /// their views; time layer contexts then leave their layers alone.
    /// </summary>
    ReferencesOnly = 16
}
