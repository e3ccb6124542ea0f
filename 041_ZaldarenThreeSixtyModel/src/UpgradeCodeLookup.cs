/*
 * Maps a product family, release channel and processor architecture to an upgrade code Guid,
 * parsed from string constants held in per-family upgrade-code classes. The single method is a
 * nested switch expression: the family picks a branch, most branches then switch on channel, and
 * only the Storyline360 branch switches on architecture first. Unknown or unsupported combinations
 * yield Guid.Empty, while values outside the handled enum members throw
 * ArgumentOutOfRangeException.
 */
using Zaldaren.Model;

using Zaldaren.Desktop.InstalledPackages.Properties;

using System;
using System.Runtime.InteropServices;

#nullable enable

namespace Zaldaren.ThreeSixty.Model;

/// <summary>
/// Keeps no state, and each call parses its Guid again, so a malformed constant surfaces as a
/// FormatException from Guid.Parse on whichever call reaches it.
/// </summary>
public static class UpgradeCodeLookup
{
    /// <summary>
    /// ThreeSixty ignores both channel and architecture. In every branch that switches on channel,
    /// Unknown gives Guid.Empty. Perpetual gives Guid.Empty for Peek360, Studio360 and Storyline360
    /// on X64, but a parsed perpetual code for Replay360 and Storyline360 on X86. Architecture
    /// defaults to X86 and matters only for Storyline360, where anything but X86 or X64 throws. For
    /// example, (Storyline360, Stable) returns the x86 stable code, and adding Architecture.X64
    /// returns the X64 stable code instead. A defined family with no branch returns Guid.Empty,
    /// while a family cast from an undefined number throws.
    /// </summary>
    public static Guid Lookup(ProductFamily family, ProductChannel channel, Architecture architecture = Architecture.X86) => family switch
    {
        ProductFamily.Unknown => Guid.Empty,

        ProductFamily.ThreeSixty => Guid.Parse(ThreeSixtyWixUpgradeCodes.ThreeSixtyPackageUpgradeCode),

        ProductFamily.Peek360 => channel switch
        {
            ProductChannel.Unknown => Guid.Empty,
            ProductChannel.Canary => Guid.Parse(PeekWixUpgradeCodes.Peek360CanaryPackageUpgradeCode),
            ProductChannel.Dev => Guid.Parse(PeekWixUpgradeCodes.Peek360DevPackageUpgradeCode),
            ProductChannel.Beta => Guid.Parse(PeekWixUpgradeCodes.Peek360BetaPackageUpgradeCode),
            ProductChannel.Stable => Guid.Parse(PeekWixUpgradeCodes.Peek360StablePackageUpgradeCode),
            ProductChannel.Perpetual => Guid.Empty,
            _ => throw new ArgumentOutOfRangeException(nameof(channel), channel, null)
        },
            
        ProductFamily.Replay360 => channel switch
        {
            ProductChannel.Unknown => Guid.Empty,
            ProductChannel.Canary => Guid.Parse(ReplayWixUpgradeCodes.Replay360CanaryPackageUpgradeCode),
            ProductChannel.Dev => Guid.Parse(ReplayWixUpgradeCodes.Replay360DevPackageUpgradeCode),
            ProductChannel.Beta => Guid.Parse(ReplayWixUpgradeCodes.Replay360BetaPackageUpgradeCode),
            ProductChannel.Stable => Guid.Parse(ReplayWixUpgradeCodes.Replay360StablePackageUpgradeCode),
            ProductChannel.Perpetual => Guid.Parse(ReplayWixUpgradeCodes.Replay2PerpetualPackageUpgradeCode),
            _ => throw new ArgumentOutOfRangeException(nameof(channel), channel, null)
        },

        ProductFamily.Storyline360 => architecture switch
        {
            Architecture.X86 => channel switch
            {
                ProductChannel.Unknown => Guid.Empty,
                ProductChannel.Canary => Guid.Parse(StorylineWixUpgradeCodes.Storyline360CanaryPackageUpgradeCode),
                ProductChannel.Dev => Guid.Parse(StorylineWixUpgradeCodes.Storyline360DevPackageUpgradeCode),
                ProductChannel.Beta => Guid.Parse(StorylineWixUpgradeCodes.Storyline360BetaPackageUpgradeCode),
                ProductChannel.Stable => Guid.Parse(StorylineWixUpgradeCodes.Storyline360StablePackageUpgradeCode),
                ProductChannel.Perpetual => Guid.Parse(StorylineWixUpgradeCodes.Storyline3PerpetualPackageUpgradeCode),
                _ => throw new ArgumentOutOfRangeException(nameof(channel), channel, null)
            },
            Architecture.X64 => channel switch
            {
                ProductChannel.Unknown => Guid.Empty,
                ProductChannel.Canary => Guid.Parse(StorylineWixUpgradeCodes.Storyline360X64CanaryPackageUpgradeCode),
                ProductChannel.Dev => Guid.Parse(StorylineWixUpgradeCodes.Storyline360X64DevPackageUpgradeCode),
                ProductChannel.Beta => Guid.Parse(StorylineWixUpgradeCodes.Storyline360X64BetaPackageUpgradeCode),
                ProductChannel.Stable => Guid.Parse(StorylineWixUpgradeCodes.Storyline360X64StablePackageUpgradeCode),
                ProductChannel.Perpetual => Guid.Empty,
                _ => throw new ArgumentOutOfRangeException(nameof(channel), channel, null)
            },
            _ => throw new ArgumentOutOfRangeException(nameof(architecture), architecture, null)
        },

        ProductFamily.Studio360 => channel switch
        {
            ProductChannel.Unknown => Guid.Empty,
            ProductChannel.Canary => Guid.Parse(StudioWixUpgradeCodes.Studio360CanaryPackageUpgradeCode),
            ProductChannel.Dev => Guid.Parse(StudioWixUpgradeCodes.Studio360DevPackageUpgradeCode),
            ProductChannel.Beta => Guid.Parse(StudioWixUpgradeCodes.Studio360BetaPackageUpgradeCode),
            ProductChannel.Stable => Guid.Parse(StudioWixUpgradeCodes.Studio360StablePackageUpgradeCode),
            ProductChannel.Perpetual => Guid.Empty,
            _ => throw new ArgumentOutOfRangeException(nameof(channel), channel, null)
        },
        _ when Enum.IsDefined(typeof(ProductFamily), family) => Guid.Empty,
        _ => throw new ArgumentOutOfRangeException(nameof(family), family, null)
    };

}
