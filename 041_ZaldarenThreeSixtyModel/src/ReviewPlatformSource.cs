/*
 * Names the platform a review comes from.
 */
using System;

namespace Zaldaren.ThreeSixty.Model;

[Serializable]
public record ReviewPlatformSource
{
    public string Os { get; init; }

    public string Type { get; init; }

    /// <summary>
    /// Defaults to windows desktop; the init accessors let an object initializer override either
    /// value.
    /// </summary>
    public ReviewPlatformSource()
    {
        Os = "windows";
        Type = "desktop";
    }
}
