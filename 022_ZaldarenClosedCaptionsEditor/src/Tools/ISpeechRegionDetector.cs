/*
 * Produces caption cues for detected speech regions; the method itself takes no arguments.
 */
using Zaldaren.ClosedCaptions;
using System.Collections.Generic;

namespace Zaldaren.ClosedCaptionsEditor.Tools;

internal interface ISpeechRegionDetector
{
    IEnumerable<ICaptionCue> DetectSpeechRegions();
}
