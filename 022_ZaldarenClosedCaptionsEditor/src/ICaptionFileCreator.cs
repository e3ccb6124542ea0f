/*
 * Writes caption cues to a file; saving picks one of two implementations per package, depending on
 * its culture.
 */
using Zaldaren.ClosedCaptions;
using System;
using System.Collections.Generic;

namespace Zaldaren.ClosedCaptionsEditor;

public interface ICaptionFileCreator
{
    void SaveCaptionsToFile(MediaType mediaType, TimeSpan mediaDuration, IList<ICaptionCue> captions, Dictionary<string, string> sourceCheckSums, string? outputPath);
}
