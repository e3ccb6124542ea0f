/*
 * Produces starting captions by detecting speech regions and passing them through
 * CaptionsAdjuster, which lengthens short regions and merges close ones.
 */
using Zaldaren.ClosedCaptions;
using Zaldaren.ClosedCaptionsEditor.Tools;
using System.Collections.Generic;

namespace Zaldaren.ClosedCaptionsEditor;

internal sealed class DefaultCaptionsGenerator
{
    private readonly ISpeechRegionDetector speechRegionDetector;

    public DefaultCaptionsGenerator(ISpeechRegionDetector speechRegionDetector) => this.speechRegionDetector = speechRegionDetector;

    public IEnumerable<ICaptionCue> GenerateDefaultCaptions() => CaptionsAdjuster.AdjustCaptions(this.speechRegionDetector.DetectSpeechRegions());
}
