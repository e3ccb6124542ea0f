/*
 * Carries a sample rate, a data offset and a sample count together as one immutable value.
 */
namespace Zaldaren.ClosedCaptionsEditor.Tools
{
    internal readonly record struct PcmWaveData(int SampleRate, long DataOffset, int SampleCount);
}
