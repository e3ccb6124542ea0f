/*
 * Exposes a waveform summary's sample count and the time each sample covers, with the native
 * summary data reached through a WaveformSummaryHandle.
 */
namespace Zaldaren.Replay.Platform
{
   using Zaldaren.Model;
   using Zaldaren.Replay.Model.Media.Summary;


   internal sealed class WaveformSummary : IWaveformSummary
   {
      public int SampleCount
      {
         get { return sampleCount; }
      }

      public RationalTime SampleDuration
      {
         // The bounds duration is split evenly: a 10-second range with 100 samples gives 1/10
         // second per sample.
         get { return bounds.Duration / (Rational)sampleCount; }
      }

      private unsafe WaveformSummaryData* Data
      {
         get { return summary.get(); }
      }

      private WaveformSummaryHandle summary;
      private readonly RationalTimeRange bounds;
      private readonly int sampleCount;
      private readonly int spaceAvailable;
      private readonly Rational epsilon;
      private readonly Rational sampleRate;
      private readonly double pps;
   }
}
