using System;

namespace Zaldaren.Enums;

/// <summary>
///     Enumeration of dial animation types
/// </summary>
[Serializable]
public enum DialType
{
    /// <summary>
    ///     No dial animation
    /// </summary>
    None,

    /// <summary>
    ///     A custom dial animation
    /// </summary>
    Dial, // Custom Dial

    /// <summary>
    ///     A built in dial animation
    /// </summary>
    BuiltInDial
}
