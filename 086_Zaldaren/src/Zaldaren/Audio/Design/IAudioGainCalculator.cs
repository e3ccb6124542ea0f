/*
 * Declares computing a gain for an audio file path; the result is a nullable double, so callers
 * must handle a missing value.
 */
namespace Zaldaren.Audio.Design
{
    public interface IAudioGainCalculator
    {
        double? CalculateGain(string audioFilePath);
    }
}
