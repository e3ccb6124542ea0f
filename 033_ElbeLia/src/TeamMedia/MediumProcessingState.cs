/*
 * Serializable processing stages of a medium, with separate error states for validating, uploading
 * and processing.
 */
using System;

namespace ElbeLia.TeamMedia
{
    [Serializable]
    public enum MediumProcessingState
    {
        Unknown,
        Uploading,
        Processing,
        Done,
        ErrorValidating,
        ErrorUploading,
        ErrorProcessing
    }
}
