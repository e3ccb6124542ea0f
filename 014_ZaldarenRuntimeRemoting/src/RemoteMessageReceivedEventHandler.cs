namespace Zaldaren.Runtime.Remoting
{
  /// <summary>
  /// Represents method that handles event about received message from completely different application.
  /// </summary>
  /// <param name="sender">The sender.</param>
  /// <param name="e">The <see cref="RemoteMessageReceivedEventArgs" /> instance containing the event data.</param>
  public delegate void RemoteMessageReceivedEventHandler(object sender, RemoteMessageReceivedEventArgs e);
}
