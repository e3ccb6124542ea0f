using System.Runtime.InteropServices;

namespace Zaldaren.Runtime.Remoting
{
  /// <summary>
  /// Represents method that handles event about file generation.
  /// </summary>
  /// <param name="fileName">Name of the file.</param>
  /// <param name="outputFileName">Path of the output file.</param>
  [ComVisible(false)]
  public delegate void GeneratedEventHandler(string fileName, string outputFileName);
}
