/*
 * Immutable record of one medium file in a batch and its processing state.
 */
using System;

namespace ElbeLia.TeamMedia
{
    [Serializable]
    public sealed record FileBeingProcessed(Guid BatchId, string MediumId, string FilePath, MediumProcessingState State);
}
