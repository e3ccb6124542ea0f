/*
 * Writable counterpart of IMediaAsset: the same caption state, captions asset, its Guid and word
 * timings, each with a setter.
 */
using System;
using Zaldaren.Design.Ai.Captions;

namespace Zaldaren.Design;

public interface IMutableMediaAsset : IMutableAsset
{
    #region properties
    bool HasClosedCaptions { get; set; }

    bool IsUncaptionable { get; set; }

    IAsset ClosedCaptionsAsset { get; set; }

    Guid ClosedCaptionsAssetGuid { get; set; }

    WordTiming[] WordTimings { get; set; }
    #endregion
}
