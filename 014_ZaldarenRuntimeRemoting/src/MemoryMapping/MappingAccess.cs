namespace Zaldaren.Runtime.Remoting.MemoryMapping
{
  /// <summary>
  /// Access enumeration, defines access allowance
  /// </summary>
  public enum MappingAccess
  {
    /// <summary>
    /// Read-only access
    /// </summary>
    ReadOnly = 0,

    /// <summary>
    /// Read-write access
    /// </summary>
    ReadWrite = 1,

    /// <summary>
    /// Copy-on-write access
    /// </summary>
    WriteCopy = 2
  }
}
