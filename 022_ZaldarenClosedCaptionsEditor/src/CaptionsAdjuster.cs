/*
 * Turns detected speech regions into caption cues. Cues shorter than the minimum are stretched to
 * it, and a cue is folded into the next one when the two overlap or lie close together. Cues are
 * changed in place through UpdateTimestamps, and only the cues that were not folded away are
 * returned.
 */
using Zaldaren.ClosedCaptions;
using System;
using System.Linq;
using System.Collections.Generic;

namespace Zaldaren.ClosedCaptionsEditor;

internal static class CaptionsAdjuster
{
	private static readonly TimeSpan MinimumCaptionDuration = TimeSpan.FromMilliseconds(750.0);

	private static readonly TimeSpan MinimumStandaloneGap = TimeSpan.FromMilliseconds(500.0);

	private static readonly TimeSpan MinimumStandAloneDuration = TimeSpan.FromMilliseconds(2000.0);

	private static readonly TimeSpan MaximumCombinedDuration = TimeSpan.FromMilliseconds(5000.0);

	internal static IEnumerable<ICaptionCue> AdjustCaptions(IEnumerable<ICaptionCue> speechRegionCaptions)
	{
		List<ICaptionCue> list = speechRegionCaptions.ToList();
		List<ICaptionCue> list2 = new List<ICaptionCue>();
		for (int i = 0; i < list.Count; i++)
		{
			ICaptionCue captionCue = list[i];
			ICaptionCue captionCue2 = ((i >= list.Count - 1) ? null : list[i + 1]);
			// For cues 0–0.5 s and 0.8–2.0 s, the first becomes 0–0.75 s. The 0.05 s gap and the
			// 2.0 s total span allow combining, so the second cue becomes 0–2.0 s and the first is
			// dropped.
			if (GetDuration(captionCue) < MinimumCaptionDuration)
			{
				captionCue.UpdateTimestamps(captionCue.StartTime, captionCue.StartTime + MinimumCaptionDuration);
			}
			if (captionCue2 != null && ShouldCombineCaptions(captionCue, captionCue2))
			{
				// A merged cue can take in further cues on later iterations, because it is the
				// next cue examined.
				captionCue2.UpdateTimestamps(captionCue.StartTime, captionCue2.EndTime);
			}
			else
			{
				list2.Add(captionCue);
			}
		}
		return list2;
	}

	private static bool ShouldCombineCaptions(ICaptionCue firstCaption, ICaptionCue secondCaption)
	{
		TimeSpan timeSpan = secondCaption.StartTime - firstCaption.EndTime;
		// Cues that touch or overlap are always combined, whatever their combined length.
		if (timeSpan <= TimeSpan.Zero)
		{
			return true;
		}
		if (GetDuration(firstCaption) < MinimumStandAloneDuration && timeSpan < MinimumStandaloneGap && secondCaption.EndTime - firstCaption.StartTime <= MaximumCombinedDuration)
		{
			return true;
		}
		return false;
	}

	private static TimeSpan GetDuration(ICaptionCue caption)
	{
		return caption.EndTime - caption.StartTime;
	}
}
