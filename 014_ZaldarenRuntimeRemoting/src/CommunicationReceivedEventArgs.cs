using System;

namespace Zaldaren.Runtime.Remoting
{
  /// <summary>
  /// The event data of <see cref="CommunicationReceivedEventHandler" />: received communication.
  /// </summary>
  public class CommunicationReceivedEventArgs : EventArgs
  {
  }
}
