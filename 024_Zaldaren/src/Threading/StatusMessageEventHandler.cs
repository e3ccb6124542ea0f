namespace Zaldaren.Threading;

/// <summary>
/// An event handler for dealing with status text change events.
/// </summary>
public delegate void StatusMessageEventHandler(object sender, StatusMessageEventArgs args);
