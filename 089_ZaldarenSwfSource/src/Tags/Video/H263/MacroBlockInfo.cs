/*
 * Holds one macroblock's loss value, coding type and motion vector.
 */
using System;

namespace Zaldaren.SwfSource.Tags.Video.H263
{
  public sealed class MacroBlockInfo
  {
    public double Loss       = 0.0;
    public CodingType Type;
    public MotionVector Motion;
  }
}
