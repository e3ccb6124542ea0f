using System.Runtime.InteropServices;

namespace Zaldaren.Runtime.Remoting
{
  /// <summary>
  /// Represents method that handles event about current operation progress.
  /// </summary>
  /// <param name="status">The status.</param>
  /// <param name="percentDone">The percent done.</param>
  /// <param name="cancel">if set to <c>true</c> [cancel].</param>
  [ComVisible(false)]
  public delegate void ProgressEventHandler(string status, int percentDone, ref bool cancel);
}
