using System;

namespace Zaldaren.Runtime.Remoting
{
  /// <summary>
  /// The event data of <see cref="DataReceivedEventHandler" />: received string data.
  /// </summary>
  public class DataReceivedEventArgs : EventArgs
  {
  }
}
