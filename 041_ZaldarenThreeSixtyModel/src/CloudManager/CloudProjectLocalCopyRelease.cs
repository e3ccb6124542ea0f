namespace Zaldaren.ThreeSixty.Model.CloudManager;

/// <summary>
/// Outcome of releasing or deleting one project&apos;s local copy.
/// </summary>
public enum CloudProjectLocalCopyRelease
{
    /// <summary>The local copy was freed.</summary>
    Deleted = 0,

    /// <summary>There was no local copy: nothing to release.</summary>
    NoLocalCopy = 1,

    /// <summary>The cloud copy is not confirmed yet: kept.</summary>
    NotInCloud = 2,

    /// <summary>Not synced: kept.</summary>
    NotSynced = 3,

    /// <summary>Open in an editor: kept. Close it first.</summary>
    InUse = 4,

    /// <summary>Another save or open is running for it: kept. Try again shortly.</summary>
    Busy = 5
}
