/*
 * Handler signature for stage operation events, with sender and StageOperationEventArgs.
 */
namespace Zaldaren.Design;

public delegate void StageOperationEventHandler(object sender, StageOperationEventArgs e);
