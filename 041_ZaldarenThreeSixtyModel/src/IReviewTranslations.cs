using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Zaldaren.ThreeSixty.Model;

/// <summary>
/// Reads and posts translation change requests for review. The parameter-object overloads require a
/// RequestId. The string overloads exist only for older service versions, which may use snake_case
/// field names.
/// </summary>
public interface IReviewTranslations
{
  /// <summary>
  /// Returns the remote changes (RequestId is required)
  /// </summary>
  Task<string> GetChangeRequestsJsonAsync(
    GetChangeRequestParameters parameters,
    CancellationToken cancellationToken = default);

  /// <summary>
  /// Returns the remote changes
  /// </summary> 
  /// <remarks>
  ///  pre v95 path (backwards compat) - uses snake_case via service version &lt; 95
  /// </remarks>
  Task<string> GetChangeRequestsJsonAsync(
    string sourceProjectId, 
    string languageCode,
    DateTime after = default,
    CancellationToken cancellationToken = default);  
  /// <summary>
  /// Posts accepted changes back to server (RequestId REQUIRED)
  /// </summary>
  Task PostChangeRequestsJsonAsync(
    PostChangeRequestParameters parameters,
    CancellationToken cancellationToken = default);

  /// <summary>
  /// Pre-U96 backwards-compatible wrapper for posting accepted changes back to server
  /// </summary>
  /// <remarks>
  /// This wrapper exists to support Review Service versions &lt;= 95
  /// (legacy PostChanges path, may be snake-cased). New code must not rely on this.
  /// </remarks>
  Task PostChangeRequestsJsonAsync(
    string sourceProjectId,
    IEnumerable<string> acceptedChanges,
    CancellationToken cancellationToken = default);
}
