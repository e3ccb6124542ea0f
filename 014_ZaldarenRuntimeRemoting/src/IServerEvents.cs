using System.Runtime.InteropServices;

namespace Zaldaren.Runtime.Remoting
{
  /// <summary>
  /// Methods that need to be implemented by client if he sets asynchronous execution on.
  /// </summary>
  [Guid("D66459C6-6DD9-437d-96CF-7F15EEDBC9BA"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
  public interface IServerEvents
  {
    /// <summary>
    /// Called when file is saved.
    /// </summary>
    /// <param name="fileName">Name of the saved file.</param>
    [DispId((int)Methods.Saved)]
    void OnSaved(string fileName);

    /// <summary>
    /// Called when file save is aborted.
    /// </summary>
    /// <param name="fileName">Name of the aborted file.</param>
    [DispId((int)Methods.Aborted)]
    void OnAborted(string fileName);

    /// <summary>
    /// Called when file is closed.
    /// </summary>
    /// <param name="fileName">Name of the closed file.</param>
    [DispId((int)Methods.Closed)]
    void OnClosed(string fileName);

    /// <summary>
    /// Called to report the progress of the current operation.
    /// </summary>
    /// <param name="status">The current operation status.</param>
    /// <param name="percentDone">Percentage done (-1 will create marquee progress bar).</param>
    /// <param name="cancel">if set to <c>true</c> [cancel].</param>
    [DispId((int)Methods.Progress)]
    void OnProgress(string status, int percentDone, ref bool cancel);

    /// <summary>
    /// Called when file generated successfully.
    /// </summary>
    /// <param name="fileName">Name of the file.</param>
    /// <param name="outputFileName">Path of the output file.</param>
    [DispId((int)Methods.Generated)]
    void OnGenerated(string fileName, string outputFileName);

    /// <summary>
    /// Called when error occurred.
    /// </summary>
    /// <param name="errorCode">The error code.</param>
    [DispId((int)Methods.Error)]
    void OnError(int errorCode);
  }
}
