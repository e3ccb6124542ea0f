using System.Collections.Generic;
using System.Threading.Tasks;
using Zaldaren.Caching;


namespace Zaldaren.ThreeSixty.Model
{
  /// <summary>
  /// Diagnostic information that can be viewed remotely by Hub Admins without the need to RDP into their client machine.
  /// </summary>
  public interface IRpcDiagnosticsHelper
  {
    /// <summary>
    /// Each diagnostics getter returns a DiagnosticsResult for one area, so Hub Admins can inspect
    /// a client remotely. The areas are auth, Reach courses, library characters and templates,
    /// review items, products, remote features, stock media, team content and notifications.
    /// </summary>
    Task<DiagnosticsResult> GetAuthAsync();
    
    Task<DiagnosticsResult> GetReachCoursesAsync();
    
    Task<DiagnosticsResult> GetContentLibraryCharactersAsync();

    Task<DiagnosticsResult> GetContentLibraryTemplatesAsync();
    
    Task<DiagnosticsResult> GetReviewItemsAsync();

    Task<DiagnosticsResult> GetProductsAsync();

    Task<DiagnosticsResult> GetProductsStableAsync();
    
    Task<DiagnosticsResult> GetRemoteFeaturesAsync();

    Task<DiagnosticsResult> GetStockMediaAsync();

    Task<DiagnosticsResult> GetTeamTemplatesAsync();

    Task<DiagnosticsResult> GetTeamFoldersAsync();

    Task<DiagnosticsResult> GetTeamMediaFoldersAsync();

    Task<DiagnosticsResult> GetNotificationsAsync();

    /// <summary>
    /// Clears the local asset cache for the requested asset type(s).
    /// </summary>
    /// <param name="clearCacheOptions">
    /// Dictionary keyed by <see cref="CacheType"/> with a boolean selection value.
    /// </param>
    Task ClearLocalAssetsAsync(IDictionary<CacheType, bool> clearCacheOptions);
    
    /// <summary>
    /// Returns whether the log deletion succeeded.
    /// </summary>
    Task<bool> DeleteLogsAsync();
    
    /// <summary>
    /// Returns information about the desktop service itself, rather than a DiagnosticsResult.
    /// </summary>
    Task<DesktopServiceDiagnosticInformation> GetServiceDiagnosticInformationAsync();

    /// <summary>
    /// Runs a synchronization and reports its outcome in the same DiagnosticsResult shape as the
    /// getters.
    /// </summary>
    Task<DiagnosticsResult> SynchronizeAsync();

    /// <summary>
    /// Returns recent network failure messages. Pair this with ClearDiagnosticLogMessagesAsync once
    /// per diagnostics download, so the next download does not repeat old entries.
    /// </summary>
    Task<List<NetworkFailureLogMessage>> GetRecentDiagnosticLogMessagesAsync();

    /// <summary>
    /// Clears (deletes) the current diagnostic log
    /// Should be called as a "per diagnostics download" operation 
    /// </summary>
    Task ClearDiagnosticLogMessagesAsync();

    /// <summary>
    /// Enables system-level network logging
    /// </summary>
    Task EnableSystemNetworkLoggingAsync();

    /// <summary>
    /// Disables system-level network logging
    /// </summary>
    Task DisableSystemNetworkLoggingAsync();

    /// <summary>
    /// Returns whether system-level network logging is currently enabled
    /// </summary>
    Task<bool> IsSystemNetworkLoggingEnabledAsync();

  }
}
