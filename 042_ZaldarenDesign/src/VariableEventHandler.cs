namespace Zaldaren.Design;
/// <summary>
/// A delegate for variable events.
/// </summary>
public delegate void VariableEventHandler(object sender, VariableEventArgs e);
