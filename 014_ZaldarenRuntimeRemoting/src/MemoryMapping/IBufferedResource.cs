namespace Zaldaren.Runtime.Remoting.MemoryMapping
{
  /// <summary>
  /// Interface for accessing buffering functionalities
  /// </summary>
  public interface IBufferedResource : System.IDisposable
  {
    /// <summary>
    /// Flushes this buffered resource.
    /// </summary>
    void Flush();
  }
}
