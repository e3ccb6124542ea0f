using System;

namespace Zaldaren.Player;

/// <summary>
/// Each member is a distinct power of two, so several parts combine into one value.
/// </summary>
[Flags]
public enum PlayerParts
{
    None = 0,

    /// <summary>
    /// Obsolete members stay declared so their bits are never reused by a newer part.
    /// </summary>
    [Obsolete("AutoRun is no longer supported.")]
    AutoRun = 1,

    Html = 2,

    [Obsolete("Swf is no longer supported.")]
    Swf = 4,

    Lms = 8,

    [Obsolete("AO is no longer supported.")]
    AO = 16,

    Html5 = 32,
    iOS = 64,
    Offline = 128,
    Tincan = 256,
    ThreeSixty = 512,
    MP4 = 1024,
    HonorNextButtonNavigation = 2048,
    Cmi5 = 4096
}
