using System;

namespace Zaldaren.Design;

/// <summary>
/// Event arguments for batch operations.
/// </summary>
public sealed class BatchOperationEventArgs(BatchOperation batch) : EventArgs
{
    /// <summary>
    /// Gets the associated batch operation.
    /// </summary>
    public BatchOperation BatchOperation { get; } = batch;
}
