/*
 * Exposes a list of upgrade codes for each product, each parsed from its own resource table
 * through ParseUpgradeCodes. The fields hold lazy sequences, so every enumeration re-reads and
 * re-parses the resources, and a malformed entry only shows up when the sequence is enumerated.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Zaldaren.Desktop.InstalledPackages.Internal;

internal static class UpgradeCodes
{
    public static readonly IEnumerable<Guid> Peek =
        Properties.PeekWixUpgradeCodes.ResourceManager.ParseUpgradeCodes();

    public static readonly IEnumerable<Guid> Replay =
        Properties.ReplayWixUpgradeCodes.ResourceManager.ParseUpgradeCodes();

    public static readonly IEnumerable<Guid> Storyline =
        Properties.StorylineWixUpgradeCodes.ResourceManager.ParseUpgradeCodes();

    public static readonly IEnumerable<Guid> StudioWix =
        Properties.StudioWixUpgradeCodes.ResourceManager.ParseUpgradeCodes();

    public static readonly IEnumerable<Guid> StudioInstallShield =
        Properties.StudioInstallShieldUpgradeCodes.ResourceManager.ParseUpgradeCodes();

    public static readonly IEnumerable<Guid> ThreeSixty =
        Properties.ThreeSixtyWixUpgradeCodes.ResourceManager.ParseUpgradeCodes();

    /// <summary>
    /// Static initializers run in textual order, so this field must stay below the five fields it
    /// concatenates; if it were moved above them, they would still be null and Concat would throw.
    /// StudioInstallShield is left out of this list.
    /// </summary>
    public static readonly IEnumerable<Guid> Downgradable =
        UpgradeCodes.Peek
            .Concat(UpgradeCodes.Replay)
            .Concat(UpgradeCodes.Storyline)
            .Concat(UpgradeCodes.StudioWix)
            .Concat(UpgradeCodes.ThreeSixty);
}
