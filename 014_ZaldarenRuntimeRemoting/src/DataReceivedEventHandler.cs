namespace Zaldaren.Runtime.Remoting
{
  /// <summary>
  /// Represents method that handles event about received string data
  /// </summary>
  /// <param name="sender">The sender.</param>
  /// <param name="e">The <see cref="DataReceivedEventArgs" /> instance containing the event data.</param>
  public delegate void DataReceivedEventHandler(object sender, DataReceivedEventArgs e);
}
