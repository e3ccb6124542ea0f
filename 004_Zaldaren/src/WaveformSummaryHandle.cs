/*
 * Subclass through which the base reset calls free the previous native summary block before
 * storing the new pointer.
 */
using Zaldaren.Replay.Platform;


internal unsafe class WaveformSummaryHandle : WaveformSummaryReference
{
   public WaveformSummaryHandle(WaveformSummaryData* p, long memoryPressure)
      : base(p, memoryPressure)
   {
   }

   // Destroys the current native summary and takes ownership of "p".
   public void resetPtr(WaveformSummaryData* p)
   {
      WaveformSummaryData* current = this.p;
      if (current != null)
      {
         // Samples inside the block are destroyed before the block itself is deleted.
         Module1.DestroyWaveformSamples((byte*)current + 12);
         Module1.delete(current);
      }

      this.p = p;
   }
}
