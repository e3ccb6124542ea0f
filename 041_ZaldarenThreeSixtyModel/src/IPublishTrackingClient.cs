using System.Threading;
using System.Threading.Tasks;
using Zaldaren.ThreeSixty.Model.Publishing;

namespace Zaldaren.ThreeSixty.Model;

/// <summary>
/// Client interface for communicating with the remote publish tracking bridge
/// used to report publish attempt state transitions.
/// </summary>
public interface IPublishTrackingClient
{
    /// <summary>
    /// Sends the initial publish tracking event and returns the created tracking session.
    /// </summary>
    /// <param name="request">The create request payload.</param>
    /// <param name="cancellationToken">The cancellation token.</param>
    [System.Obsolete("Use CreateWithDetailsAsync for problem details support")]
    Task<PublishTrackingSession> CreateAsync(PublishTrackingCreateRequest request, CancellationToken cancellationToken = default);

    /// <summary>
    /// Sends the initial publish tracking event and returns the created tracking session
    /// along with structured outcome metadata (e.g. customer credit billing limit).
    /// </summary>
    /// <param name="request">The create request payload.</param>
    /// <param name="cancellationToken">The cancellation token.</param>
    Task<PublishTrackingCreateResult> CreateWithDetailsAsync(PublishTrackingCreateRequest request, CancellationToken cancellationToken = default);

    /// <summary>
    /// Sends the initial publish tracking event and returns the created tracking session
    /// along with structured outcome metadata (e.g. customer credit billing limit).
    /// </summary>
    /// <param name="request">The create request payload.</param>
    /// <param name="isBackfillRetry">If the request is a backfill retry.</param>
    /// <param name="cancellationToken">The cancellation token.</param>
    Task<PublishTrackingCreateResult> CreateWithDetailsAsync(PublishTrackingCreateRequest request, bool isBackfillRetry, CancellationToken cancellationToken);

    /// <summary>
    /// Sends a publish tracking lifecycle update for an existing session.
    /// </summary>
    /// <param name="request">The update request payload.</param>
    /// <param name="cancellationToken">The cancellation token.</param>
    Task UpdateAsync(PublishTrackingUpdateRequest request, CancellationToken cancellationToken = default);
}
