/*
 * Collects per-frame encoding statistics (macroblock info grid, quantizer, size, loss, type and
 * macroblock counts) with two derived size figures.
 */
using System;

namespace Zaldaren.SwfSource.Tags.Video.H263
{
  public sealed class FrameInfo
  {
    public MacroBlockInfo[,] BlockInfo = null;
    public int            Quant = 0;
		public double	    TotalLoss       = 0.0;
	  public int            Size = 0;
    public CodingType     Type;
    public bool           Recalc; 
    public int            NotCodedMBCount         = 0;
    public int            InterMBCount            = 0;
    public int            IntraMBCount            = 0;
    public int            Width  = 0;
    public int            Height = 0;
    public System.Collections.IDictionary CustomProperties = new System.Collections.Hashtable();



    public int IntraPixelsEncoded
    {
      get
      {
        // Each intra macroblock counts as 16x16 pixels, so 99 of them give 25344.
        return IntraMBCount * 16 * 16;
      }
    }

    public double BitsPerPixel
    {
      get
      {
        // Size is multiplied by 8, treating it as bytes; with no intra macroblocks this yields
        // Infinity, or NaN when Size is 0.
        return (Size * 8d) / (double)IntraPixelsEncoded;
      }
    }
  }
}
