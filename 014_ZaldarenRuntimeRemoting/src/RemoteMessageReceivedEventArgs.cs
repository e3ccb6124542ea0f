using System;

namespace Zaldaren.Runtime.Remoting
{
  /// <summary>
  /// The event data of <see cref="RemoteMessageReceivedEventHandler" />: a message received from another application.
  /// </summary>
  public class RemoteMessageReceivedEventArgs : EventArgs
  {
  }
}
