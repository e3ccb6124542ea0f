namespace Zaldaren.Runtime.Remoting
{
  /// <summary>
  /// Represents method that handles event about received communication.
  /// </summary>
  /// <param name="sender">The sender.</param>
  /// <param name="e">The <see cref="CommunicationReceivedEventArgs" /> instance containing the event data.</param>
  public delegate void CommunicationReceivedEventHandler(object sender, CommunicationReceivedEventArgs e);
}
