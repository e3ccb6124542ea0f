using System.Runtime.InteropServices;

namespace Zaldaren.Runtime.Remoting
{
  /// <summary>
  /// Represents method that handles Saved, Aborted and Closed events.
  /// </summary>
  /// <param name="fileName">Name of the file.</param>
  [ComVisible(false)]
  public delegate void ServerEventHandler(string fileName);
}
