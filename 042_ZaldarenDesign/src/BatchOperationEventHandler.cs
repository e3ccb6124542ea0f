namespace Zaldaren.Design;

/// <summary>
/// Batch operation event handler.
/// </summary>
public delegate void BatchOperationEventHandler(object sender, BatchOperationEventArgs e);
