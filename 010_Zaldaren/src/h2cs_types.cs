/*
 * Defines two handle classes that pair a native pointer with memory pressure reported to the
 * garbage collector, one for CharData and one for ScriptItemization. Each routes pointer changes
 * through resetPtr after a cast to CharDataPointer or TextItemizer, so instances must be of those
 * types or the cast throws. Disposal zeroes the pressure and resets the pointer, while the
 * parameterless constructors leave the pointer null without calling resetPtr.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using Zaldaren.Text.Platform;

internal class CharBufferHandle : IDisposable
{
  protected unsafe CharData* pointer;
  protected long memoryPressure;

  public unsafe void reset()
  {
    MemoryPressure = 0L;
    ((CharDataPointer)this).resetPtr(null);
  }

  /// <summary>
  /// The pressure is set before the pointer is replaced, so the new size is counted even if
  /// resetPtr throws.
  /// </summary>
  public unsafe void reset(CharData* p, long memoryPressure)
  {
    MemoryPressure = memoryPressure;
    ((CharDataPointer)this).resetPtr(p);
  }

  public unsafe CharData* get()
  {
    return this.pointer;
  }

  [SpecialName]
  public static unsafe CharData* op_MemberSelection(CharBufferHandle sptr)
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
      // Only the change is passed on: raising 0 to 4096 adds 4096, and lowering it back removes
      // the same amount.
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
      ((CharDataPointer)this).resetPtr(null);
    }
    else
    {
      this.MemoryPressure = 0L;
      ((CharDataPointer)this).resetPtr(null);
    }
  }

  public void Dispose()
  {
    this.Dispose(true);
    GC.SuppressFinalize((object) this);
  }

  public unsafe CharBufferHandle(CharData* p)
  {
    this.pointer = null;
    // The field is zeroed before the setter runs, so it computes a zero change.
    this.memoryPressure = 0L;
    this.MemoryPressure = 0L;
    ((CharDataPointer)this).resetPtr(p);
  }

  /// <summary>
  /// Leaves the handle empty, with pressure at zero until reset supplies a size.
  /// </summary>
  public unsafe CharBufferHandle()
  {
    this.pointer = null;
    this.memoryPressure = 0L;
  }

  public static unsafe implicit operator CharData*(CharBufferHandle sptr)
  {
    return sptr.pointer;
  }
}

/// <summary>
/// Follows the same pressure and reset rules as CharBufferHandle, for a ScriptItemization pointer.
/// </summary>
internal class ScriptItemizationPointer : IDisposable
{
  protected unsafe ScriptItemization * pointer;
  protected long memoryPressure;

  public unsafe void reset()
  {
    MemoryPressure = 0L;
    ((TextItemizer)this).resetPtr(null);
  }

  public unsafe void reset(ScriptItemization * p, long memoryPressure)
  {
    MemoryPressure = memoryPressure;
    ((TextItemizer)this).resetPtr(p);
  }

  public long MemoryPressure
  {
    get
    {
      return this.memoryPressure;
    }
    set
    {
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
      ((TextItemizer)this).resetPtr(null);
    }
    else
    {
      this.MemoryPressure = 0L;
      ((TextItemizer)this).resetPtr(null);
    }
  }

  public void Dispose()
  {
    this.Dispose(true);
    GC.SuppressFinalize((object) this);
  }

  public unsafe ScriptItemizationPointer(ScriptItemization * p)
  {
    this.pointer = null;
    this.memoryPressure = 0L;
    this.MemoryPressure = 0L;
    ((TextItemizer)this).resetPtr(p);
  }

  public unsafe ScriptItemization * get()
  {
    return this.pointer;
  }

  [SpecialName]
  public static unsafe ScriptItemization * op_MemberSelection(ScriptItemizationPointer sptr)
  {
    return sptr.pointer;
  }

  /// <summary>
  /// Nothing is attached until reset is called with a pointer and size.
  /// </summary>
  public unsafe ScriptItemizationPointer()
  {
    this.pointer = null;
    this.memoryPressure = 0L;
  }
}
