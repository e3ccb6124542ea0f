namespace Zaldaren.Runtime.Remoting
{
  /// <summary>
  /// The dispatch IDs of the <see cref="IServer" /> methods and the <see cref="IServerEvents" /> callbacks.
  /// COM clients call by these numbers, so they must not change.
  /// </summary>
  public enum Methods
  {
    NewProject = 1,
    EditProject = 2,
    IsCompatible = 3,
    IsValid = 4,
    Generate = 5,
    GetVersion = 6,
    Cleanup = 7,
    Saved = 8,
    Aborted = 9,
    Closed = 10,
    Progress = 11,
    Generated = 12,
    Error = 13
  }
}
