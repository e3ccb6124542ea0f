using System;

namespace Zaldaren.ThreeSixty.Core.Internal.TeamMedia;

#region Using Directives

#endregion

/// <summary>
/// Indicates the processing state of a medium.
/// </summary>
[Serializable]
internal enum MediumProcessingState
{
    /// <summary>
    /// The medium processing state is unknown.
    /// </summary>
    Unknown = default,

    /// <summary>
    /// The medium is uploading.
    /// </summary>
    Uploading,

    /// <summary>
    /// The medium is processing.
    /// </summary>
    Processing,

    /// <summary>
    /// Processing is done and the medium is ready for use.
    /// </summary>
    Done,

    /// <summary>
    /// There is an error validating the medium.
    /// </summary>
    ErrorValidating,

    /// <summary>
    /// There is an error uploading the medium.
    /// </summary>
    ErrorUploading,

    /// <summary>
    /// There is an error processing the medium.
    /// </summary>
    ErrorProcessing
}
