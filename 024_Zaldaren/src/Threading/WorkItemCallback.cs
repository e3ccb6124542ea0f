namespace Zaldaren.Threading;

/// <summary>
/// A delegate that represents the method to run as the work item
/// </summary>
public delegate object? WorkItemCallback(object? state);
