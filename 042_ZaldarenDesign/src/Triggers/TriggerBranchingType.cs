namespace Zaldaren.Design.Triggers;

/// <summary>
/// This is not used except when publishing other third party objects
/// </summary>
/// <remarks>This is an unstable interface and is for internal use only</remarks>
public enum TriggerBranchingType
{
    /// <summary>
    /// Internal is the only value.
    /// </summary>
    Internal,
}
