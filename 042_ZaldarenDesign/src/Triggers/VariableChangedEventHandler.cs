/*
 * Handler signature for IVariable.ValueChanged, receiving the sender and VariableChangedEventArgs.
 */
namespace Zaldaren.Design.Triggers;

public delegate void VariableChangedEventHandler(object sender, VariableChangedEventArgs e);
