namespace Zaldaren.Threading;
/// <summary>
/// Defines a work item priority
/// </summary>
public enum WorkItemPriority
{
    /// <summary>
    /// Declared in ascending order, so Lowest is zero and the default value.
    /// </summary>
    Lowest,
    BelowNormal,
    Normal,
    AboveNormal,
    Highest,
}

/// <summary>
/// Interface for defining work item priority
/// </summary>
public interface IHasWorkItemPriority
{
    WorkItemPriority WorkItemPriority { get; }
}
