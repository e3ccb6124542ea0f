/*
 * Holds one detected speech span's start and end in seconds.
 */
using Zaldaren.ClosedCaptions;
using Zaldaren.ClosedCaptionsEditor.ViewModel;

namespace Zaldaren.ClosedCaptionsEditor.Tools;

internal readonly record struct SpeechRegion(double StartTimeSeconds, double EndTimeSeconds)
{
}
