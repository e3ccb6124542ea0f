/*
 * Wraps a raw GlyphData pointer together with a byte count that is reported to the garbage
 * collector as memory pressure. Every pointer change goes through resetPtr on GlyphDataPointer, so
 * each instance must really be that subclass or the cast throws InvalidCastException. Disposal,
 * whether explicit or not, zeroes the pressure and resets the pointer to null.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using Zaldaren.Text.Platform;

internal class GlyphDataPointerBase : IDisposable
{
  protected unsafe GlyphData* pointer;
  protected long memoryPressure;

  public unsafe void reset()
  {
    MemoryPressure = 0L;
    ((GlyphDataPointer)this).resetPtr(null);
  }

  public unsafe void reset(GlyphData* p, long memoryPressure)
  {
    MemoryPressure = memoryPressure;
    ((GlyphDataPointer)this).resetPtr(p);
  }

  public unsafe GlyphData* get()
  {
    return this.pointer;
  }

  public static unsafe implicit operator GlyphData*(GlyphDataPointerBase sptr)
  {
    return sptr.pointer;
  }

  public long MemoryPressure
  {
    get
    {
      return this.memoryPressure;
    }
    set
    {
      // Only the difference is reported: going from 100 to 40 calls RemoveMemoryPressure(60), and
      // setting the same value calls neither method.
      long num = this.memoryPressure;
      if (value < num)
        GC.RemoveMemoryPressure(num - value);
      else if (num < value)
        GC.AddMemoryPressure(value - num);
      this.memoryPressure = value;
    }
  }

  [HandleProcessCorruptedStateExceptions]
  protected virtual unsafe void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
  {
    if (disposing)
    {
      this.MemoryPressure = 0L;
      ((GlyphDataPointer)this).resetPtr(null);
    }
    else
    {
      this.MemoryPressure = 0L;
      ((GlyphDataPointer)this).resetPtr(null);
    }
  }

  public void Dispose()
  {
    this.Dispose(true);
    GC.SuppressFinalize((object) this);
  }

  public unsafe GlyphDataPointerBase(GlyphData* p)
  {
    this.pointer = null;
    // The field is zeroed first so the setter sees an old value of zero and reports nothing.
    this.memoryPressure = 0L;
    this.MemoryPressure = 0L;
    ((GlyphDataPointer)this).resetPtr(p);
  }

  [SpecialName]
  public static unsafe GlyphData* op_MemberSelection(GlyphDataPointerBase sptr)
  {
    return sptr.pointer;
  }
}
