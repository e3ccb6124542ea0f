/*
 * Holds one native waveform summary pointer with a pressure count, and keeps the garbage
 * collector's memory pressure in step with that count. Every reset path, including Dispose(true),
 * ends in reset(p, memoryPressure), which updates the pressure and then hands the pointer to
 * WaveformSummaryHandle.resetPtr to free the old block. reset casts this to WaveformSummaryHandle,
 * so the instance must be one.
 */
using Zaldaren.Replay.Platform;


// Owns native waveform summary data and reports its size to the garbage collector as memory
// pressure.
internal unsafe partial class WaveformSummaryReference : System.IDisposable
{
   // Memory pressure reported for one summary by reset(p).
   private const long DataMemoryPressure = 36L;

   protected WaveformSummaryData* p;
   protected long memoryPressure;

   public WaveformSummaryReference()
   {
   }

   public WaveformSummaryReference(WaveformSummaryData* p, long memoryPressure)
   {
      reset(p, memoryPressure);
   }

   private void Release()
   {
      reset(null, 0L);
   }

   public void reset()
   {
      reset(null, 0L);
   }

   public void reset(WaveformSummaryData* p)
   {
      // A null pointer reports zero pressure, so reset(null) removes whatever pressure was added.
      reset(p, (p != null) ? DataMemoryPressure : 0L);
   }

   public void reset(WaveformSummaryData* p, long memoryPressure)
   {
      MemoryPressure = memoryPressure;
      ((WaveformSummaryHandle)this).resetPtr(p);
   }

   public WaveformSummaryData* get()
   {
      return p;
   }

   public static implicit operator WaveformSummaryData*(WaveformSummaryReference reference)
   {
      return reference.p;
   }

   public long MemoryPressure
   {
      get { return memoryPressure; }
      set
      {
         long current = memoryPressure;
         // Only the difference is reported: going from 36 to 0 removes 36, from 0 to 36 adds 36,
         // and an equal value reports nothing.
         if (value < current)
         {
            System.GC.RemoveMemoryPressure(current - value);
         }
         else if (current < value)
         {
            System.GC.AddMemoryPressure(value - current);
         }

         memoryPressure = value;
      }
   }

   protected virtual void Dispose(bool disposing)
   {
      if (disposing)
      {
         Release();
      }
      else
      {
         ReleaseNativeMemory();
      }
   }

   public void Dispose()
   {
      Dispose(true);
      System.GC.SuppressFinalize(this);
   }
}
