namespace Zaldaren.Replay.Model.Media.Summary
{
    /// <summary>
    /// An audio stream's loudness reduced to a number of equally long samples.
    /// </summary>
    public interface IWaveformSummary
    {
        int SampleCount { get; }

        RationalTime SampleDuration { get; }
    }
}
