/*
 * Read-only media asset view adding closed caption state, the captions asset and its Guid, and
 * per-word timings.
 */
using System;
using Zaldaren.Design.Ai.Captions;

namespace Zaldaren.Design;

public interface IMediaAsset : IAsset
{
    #region properties
    bool HasClosedCaptions { get; }

    bool IsUncaptionable { get; }

    IAsset ClosedCaptionsAsset { get; }

    Guid ClosedCaptionsAssetGuid { get; }

    WordTiming[] WordTimings { get; }
    #endregion

    #region methods
    IAsset GetClosedCaptionsForAsset();
    #endregion
}
