/*
 * Works out once, at construction, whether pass and fail results are known. When the service
 * reports Cmi5 or Tincan, both are UnKnown. Otherwise each is Known unless its publish setting is
 * Unknown.
 */
using Zaldaren.Bridgewater.Player.Quizzing;

namespace Zaldaren.Player;

public sealed class CompletionStatusCalculator
{
    public CompletionStatusCalculator(IPlayerService playerService)
    {
        bool handedByLms = playerService.Cmi5 || playerService.Tincan;
        PassStatus = handedByLms
            ? ePassStatus.UnKnown
            : playerService.PublishSettings.PassStatus == LMSPassedStatus.Unknown
                ? ePassStatus.UnKnown
                : ePassStatus.Known;
        FailStatus = handedByLms
            ? eFailStatus.UnKnown
            : playerService.PublishSettings.FailStatus == LMSFailedStatus.Unknown
                ? eFailStatus.UnKnown
                : eFailStatus.Known;
    }

    public ePassStatus PassStatus { get; }

    public eFailStatus FailStatus { get; }
}
