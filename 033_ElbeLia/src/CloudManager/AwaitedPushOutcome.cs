using System;
using System.Collections.Generic;

namespace ElbeLia.CloudManager;

/// <summary>
/// Decides how a status change the Cloud file manager just observed relates to a push it's blocking on.
/// One instance per waiting push, so it remembers which pending saves it has already reported.
/// </summary>
internal sealed class AwaitedPushOutcome
{
    public Guid? StageId { get; }

    private readonly HashSet<Guid> toldPendingSaveIds = new();

    public AwaitedPushOutcome(Guid? stageId) => StageId = stageId;

    /// <summary>
    /// With a known stage id, only that exact pending save counts. Without one, a null id ends the
    /// wait, and each new pending save id is reported once.
    /// </summary>
    public PushOutcomeMatch Match(Guid? pendingSaveId)
    {
        if (StageId.HasValue)
        {
            return pendingSaveId == StageId
                ? PushOutcomeMatch.AwaitedSave
                : PushOutcomeMatch.Unrelated;
        }

        if (!pendingSaveId.HasValue) return PushOutcomeMatch.AwaitedSave;
        // Add returns false for a repeat id, so the same pending save is never reported twice.
        return toldPendingSaveIds.Add(pendingSaveId.Value)
            ? PushOutcomeMatch.TellAndKeepWaiting
            : PushOutcomeMatch.Unrelated;
    }
}
