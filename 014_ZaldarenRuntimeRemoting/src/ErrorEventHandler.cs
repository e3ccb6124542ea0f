using System.Runtime.InteropServices;

namespace Zaldaren.Runtime.Remoting
{
  /// <summary>
  /// Represents method that handles event about error during server execution.
  /// </summary>
  /// <param name="errorCode">The error code.</param>
  [ComVisible(false)]
  public delegate void ErrorEventHandler(int errorCode);
}
