using System.Threading;
using System.Threading.Tasks;

namespace ElbeLia.Ai.Avatars;

/// <summary>
/// Asks the AI service for the state of a media generation job until it is no longer in progress.
/// </summary>
public interface IAiMediaPollingClient
{
    Task<AiAvatarsGenerationStatus> PollUntilDoneAsync(string aiConnectJobId, CancellationToken cancellationToken);
}
