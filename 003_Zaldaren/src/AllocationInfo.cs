/// <summary>
/// An allocation info gets generated when an allocation stack gets exported, for collecting stats.
/// </summary>
internal class AllocationInfo
{
    /// <summary>
    /// The average allocation size in byte.
    /// </summary>
    public double AverageSize
    {
        get => _averageSize;
    }

    /// <summary>
    /// The flag where the allocation info is orphan or not.
    /// </summary>
    public bool? ContainsOrphanedAllocations
    {
        get => _containsOrphanedAllocations;
    }

    /// <summary>
    /// The call stack information.
    /// </summary>
    public string AllocationStack
    {
        get => _allocationStack;
    }

    #region Private Members

    private string _allocationStack;
    private double _averageSize;
    private bool? _containsOrphanedAllocations;

    /// <summary>
    /// Values are fixed at construction and have no setters. A null orphan flag means "not known"
    /// and is exported as "unknown".
    /// </summary>
    public AllocationInfo(string allocationStack, double averageSize, bool? containsOprhanedAllocations)
    {
        _allocationStack = allocationStack;
        _averageSize = averageSize;
        _containsOrphanedAllocations = containsOprhanedAllocations;
    }

    #endregion
}
