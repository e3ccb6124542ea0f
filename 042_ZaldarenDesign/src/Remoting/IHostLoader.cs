namespace Zaldaren.Design.Remoting;

/// <summary>
/// Represents a domain loader responsible for loading the host domain.
/// </summary>
public interface IHostLoader
{
    /// <summary>
    /// Returns whether the host domain was loaded.
    /// </summary>
    bool Load();
}
