using System;
using System.Threading;
using System.Threading.Tasks;
using Zaldaren.ThreeSixty.Model;

namespace ElbeLia.Ai.Avatars;

/// <summary>
/// Polls the avatar video route of AI Connect at a fixed interval.
/// </summary>
internal sealed class AiMediaPollingClient(IAiConnect aiConnect, TimeSpan interval) : IAiMediaPollingClient
{
    public static readonly TimeSpan DefaultInterval = TimeSpan.FromSeconds(5);

    public async Task<AiAvatarsGenerationStatus> PollUntilDoneAsync(string aiConnectJobId, CancellationToken cancellationToken)
    {
        while (true)
        {
            var response = await aiConnect.GetAvatarVideoAsync(aiConnectJobId, cancellationToken).ConfigureAwait(true);
            var status = new AiAvatarsGenerationStatus
            {
                Id = response?.Id ?? aiConnectJobId,
                GenerationRequestId = response?.GenerationRequestId,
                Status = response?.Status,
                VideoUrl = response?.VideoUrl,
                FoundryAssetId = response?.FoundryAssetId,
                FailureReason = response?.FailureReason,
                FailureCode = response?.FailureCode,
            };

            if (status.StatusEnum != AiAvatarGenerationStatus.InProgress)
            {
                return status;
            }

            await Task.Delay(interval, cancellationToken).ConfigureAwait(true);
        }
    }
}
