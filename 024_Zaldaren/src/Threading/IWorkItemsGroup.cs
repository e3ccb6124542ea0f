namespace Zaldaren.Threading;
/// <summary>
/// A delegate to notify that a work items group has become idle.
/// </summary>
public delegate void WorkItemsGroupIdleHandler(IWorkItemsGroup workItemsGroup);
