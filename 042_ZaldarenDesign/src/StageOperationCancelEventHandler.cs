/*
 * Handler signature for stage operation events that take StageOperationCancelEventArgs.
 */
namespace Zaldaren.Design;

public delegate void StageOperationCancelEventHandler(object sender, StageOperationCancelEventArgs e);
