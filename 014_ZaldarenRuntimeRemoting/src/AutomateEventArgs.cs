using System;

namespace Zaldaren.Runtime.Remoting
{
  /// <summary>
  /// The event data of <see cref="AutomateEventHandler" />, the automation events.
  /// </summary>
  public class AutomateEventArgs : EventArgs
  {
  }
}
