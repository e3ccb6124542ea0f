using System;
using System.Threading.Tasks;

namespace Zaldaren.ThreeSixty.Model
{
  /// <summary>
  /// Provides access to, and enables modification of, the current network environment.
  /// </summary>
  public interface INetworkEnvironmentManager
  {
    /// <summary>
    /// Occurs when the current network environment has changed.
    /// </summary>
    event EventHandler<EventArgs<string>> NetworkEnvironmentChanged;

    /// <summary>
    /// Queries the system and returns the currently active network environment.
    /// </summary>
    Task<string> GetEnvironmentAsync();

    /// <summary>
    /// Sets a new value for the active network environment.
    /// </summary>
    /// <param name="useStage">TRUE if the new network environment should be the staging server; FALSE if production.</param>
    Task SetEnvironmentAsync(bool useStage);

    /// <summary>
    /// Switches production/stage environments.
    /// </summary>
    Task SwitchEnvironmentAsync();

    /// <summary>
    /// Promts the user to confirm that CA needs to restart before switching between environments.
    /// </summary>
    /// <remarks>
    /// If the user agrees, CA will restart, then be relaunched with the new environment settings.
    /// </remarks>
    Task ReloadAsync();
  }
}
