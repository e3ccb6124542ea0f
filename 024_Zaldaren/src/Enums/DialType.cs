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
    BuiltInDial,

    /// <summary>
    ///     A dial that turns as a wheel; the shape's rotation is not synced to its indicator
    /// </summary>
    Wheel,

    /// <summary>
    ///     A dial that moves (translates) rather than turns; it has no rotation handles
    /// </summary>
    Translation
}
